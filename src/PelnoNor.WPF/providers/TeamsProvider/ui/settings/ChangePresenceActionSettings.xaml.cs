/*
 * Keeps the Teams change-presence settings as two values. A working Presence follows the list
 * selection, and a SavedPresence is committed by Save, written to XML by SerializeSettings and
 * reloaded by DeserializeSettings. Restore copies the saved value back into the working one and
 * resyncs the selection index, so unsaved edits can be discarded. The properties are plain
 * auto-properties, so each change is announced by hand through PropertyChanged. The panel also
 * mirrors the shared TokenProvider's login state, subscribing in the constructor and unsubscribing
 * in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using PelnoNor.Localization;
using PelnoNor.WPF.providers.TeamsProvider.utils;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.TeamsProvider.ui.settings
{
    /// <summary>
    ///     Interaction logic for ChangePresenceActionSettings.xaml
    /// </summary>
    public partial class ChangePresenceActionSettings : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared instance whose LoginStatusChanged event holds a reference to this panel until
        /// Dispose removes the handler.
        /// </summary>
        private readonly TokenProvider _tokenProvider = TokenProvider.Instance;
        
        /// <summary>
        /// Fixed, ordered option list. SelectedPresenceIndex and GetIndexFromAvailability index
        /// into it, and its first entry is both the initial value and the fallback for unknown
        /// availabilities.
        /// </summary>
        public List<Presence> AvailablePresenceOptions { get; } = new List<Presence>
        {
            new Presence("Available", "Available",
                new LocalizableString(new LocExtension("NorviNix:providers.TeamsProvider.localization.TeamsProviderLoc:Presence.Available"))),
            new Presence("Busy", "Busy",
                new LocalizableString(new LocExtension("NorviNix:providers.TeamsProvider.localization.TeamsProviderLoc:Presence.Busy"))),
            new Presence("DoNotDisturb", "DoNotDisturb",
                new LocalizableString(new LocExtension("NorviNix:providers.TeamsProvider.localization.TeamsProviderLoc:Presence.DoNotDisturb"))),
            new Presence("BeRightBack", "BeRightBack",
                new LocalizableString(new LocExtension("NorviNix:providers.TeamsProvider.localization.TeamsProviderLoc:Presence.BeRightBack"))),
            new Presence("Away", "Away",
                new LocalizableString(new LocExtension("NorviNix:providers.TeamsProvider.localization.TeamsProviderLoc:Presence.Away"))),
            new Presence("Offline", "OffWork",
                new LocalizableString(new LocExtension("NorviNix:providers.TeamsProvider.localization.TeamsProviderLoc:Presence.Offline")))
        };

        /// <summary>
        /// The committed choice, changed only by Save and DeserializeSettings.
        /// </summary>
        public Presence SavedPresence { get; private set; }
        public Presence Presence { get; set; }
        /// <summary>
        /// Position in AvailablePresenceOptions of the working Presence.
        /// </summary>
        public int SelectedPresenceIndex { get; set; }
        public bool LoggedIn { get; set; }

        public ChangePresenceActionSettings()
        {
            // Both values start at the first option, so neither is null before any settings are
            // loaded.
            SavedPresence = AvailablePresenceOptions[0];
            Presence = SavedPresence;
            LoggedIn = _tokenProvider.Account != null;

            // The handler recomputes LoggedIn whenever the provider's account changes.
            _tokenProvider.LoginStatusChanged += TokenProviderOnLoginStatusChanged;
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
                        
        public string SerializeSettings()
        {
            // Only the availability string is stored; on load the full option is looked up again
            // from the list.
            var settings = new SerializableChangePresenceActionSettings
            {
                Availability = SavedPresence.Availability,
            };
                        
            var ser = new XmlSerializer(settings.GetType());
            using (var stringWriter = new Utf8StringWriter())
            {
                using (var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings {Indent = false, Encoding = Encoding.UTF8}))
                {
                    ser.Serialize(writer, settings);
                    // Returns the text collected by the string writer while the XmlWriter is still
                    // open.
                    return stringWriter.ToString();
                }
            }
        }

        /// <summary>
        /// Returns false and changes no state when the text is not well-formed XML, has a root
        /// element the serializer does not expect, or fails to deserialize. On success it replaces
        /// SavedPresence and calls Restore, so the working selection matches.
        /// </summary>
        public bool DeserializeSettings(string settings)
        {
            var ser = new XmlSerializer(typeof(SerializableChangePresenceActionSettings));
            using (var reader = new StringReader(settings))
            using (var xmlReader = XmlReader.Create(reader))
            {
                SerializableChangePresenceActionSettings data;
                try
                {
                    while (xmlReader.Read()) ;
                    // A fresh reader is needed because the first one has already been read to the
                    // end.
                    using (var reader2 = new StringReader(settings))
                    using (var xmlReader2 = XmlReader.Create(reader2))
                    {
                        // CanDeserialize checks whether the root element matches the serialized
                        // type.
                        if (!ser.CanDeserialize(xmlReader2)) return false;
                        data = (SerializableChangePresenceActionSettings)ser.Deserialize(xmlReader2);
                    }                    
                }
                catch (Exception)
                {
                    return false;
                }

                // An availability not in the list maps to index 0, so an unknown stored value
                // loads as the first option instead of failing.
                SavedPresence = AvailablePresenceOptions[GetIndexFromAvailability(data.Availability)];
                OnPropertyChanged("SavedPresence");

                Restore();
                return true;
            }
        }

        /// <summary>
        /// Commits the working selection and notifies only SavedPresence; the working value and
        /// index already agree.
        /// </summary>
        public void Save()
        {
            SavedPresence = Presence;
            OnPropertyChanged("SavedPresence");
        }

        /// <summary>
        /// Discards unsaved edits. The index is found again by availability rather than carried
        /// over, so it always points at the saved option.
        /// </summary>
        public void Restore()
        {
            Presence = SavedPresence;
            SelectedPresenceIndex = GetIndexFromAvailability(Presence.Availability);
            OnPropertyChanged("Presence");
            OnPropertyChanged("SelectedPresenceIndex");
        }

        /// <summary>
        /// Linear search for the first entry whose Availability equals the string (case-sensitive
        /// string ==). For example, a value equal to the fifth entry's availability gives 4, and
        /// null or no match gives 0.
        /// </summary>
        private int GetIndexFromAvailability(string availability)
        {
            for (var i = 0; i < AvailablePresenceOptions.Count; ++i)
            {
                if (AvailablePresenceOptions[i].Availability == availability) return i;
            }
            return 0;
        }

        /// <summary>
        /// Reads SelectedPresenceIndex, so it relies on the index already holding the new
        /// selection. Only the working value changes here, not SavedPresence.
        /// </summary>
        private void OnSelectionChange(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Presence = AvailablePresenceOptions[SelectedPresenceIndex];
            OnPropertyChanged("Presence");
        }

        private void TokenProviderOnLoginStatusChanged(object sender, EventArgs e)
        {
            // Recomputed from the provider rather than taken from the event args.
            LoggedIn = _tokenProvider.Account != null;
            OnPropertyChanged("LoggedIn");
        }

        /// <summary>
        /// Called when the action is disposed, so the shared TokenProvider no longer holds this
        /// panel.
        /// </summary>
        public void Dispose()
        {
            _tokenProvider.LoginStatusChanged -= TokenProviderOnLoginStatusChanged;
        }
    }
}
