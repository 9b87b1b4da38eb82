/*
 * A settings control that lets the user pick one color from a fixed list and keeps two copies of
 * the choice: SavedColor, the committed value, and Color, the value being edited. Picking an entry
 * updates Color. Save copies Color into SavedColor, and Restore copies it back and works out the
 * list index again. SerializeSettings writes only SavedColor as XML. DeserializeSettings reads it
 * back and then runs Restore so the editor matches what was loaded. PropertyChanged is raised for
 * SavedColor, Color and SelectedColorIndex so other controls can follow the saved value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;
using PelnoNor.Localization;
using PelnoNor.WPF.providers.AlvonixProvider.utils;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.AlvonixProvider.ui.settings
{
    /// <summary>
    /// Interaction logic for AlvonixColorActionSettings.xaml
    /// </summary>
    public partial class AlvonixColorActionSettings : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The committed color. Only Save and DeserializeSettings change it, and it is the only
        /// value written by SerializeSettings.
        /// </summary>
        public string SavedColor { get; private set; } = "#FF0000";
        /// <summary>
        /// The color being edited. It can differ from SavedColor until Save or Restore runs.
        /// </summary>
        public string Color { get; set; } = "#FF0000";
        /// <summary>
        /// Position in AvailableColors, from Off at 0 through Magenta at 6, or -1 when the color
        /// matches no entry.
        /// </summary>
        public int SelectedColorIndex { get; set; }

        public List<SendableColor> AvailableColors { get; } = new List<SendableColor>()
        {
            new SendableColor("#40434D", "#000000", new LocalizableString(new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:Colors.Off"))),
            new SendableColor("#EF3C4A", "#FF0000", new LocalizableString(new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:Colors.Red"))),
            new SendableColor("#59BB58", "#00FF00", new LocalizableString(new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:Colors.Green"))),
            new SendableColor("#3C42EF", "#0000FF", new LocalizableString(new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:Colors.Blue"))),
            new SendableColor("#FECD0B", "#FFFF00", new LocalizableString(new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:Colors.Yellow"))),
            new SendableColor("#42C6ED", "#00FFFF", new LocalizableString(new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:Colors.Cyan"))),
            new SendableColor("#DA70EF", "#FF00FF", new LocalizableString(new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:Colors.Magenta")))
        };

        public event PropertyChangedEventHandler PropertyChanged;

        public AlvonixColorActionSettings()
        {
            // The index is worked out from the default SavedColor before InitializeComponent runs,
            // and no change notification is raised here.
            SelectedColorIndex = GetIndexFromColor(SavedColor);
            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Unsaved edits in Color are not written; only the committed SavedColor goes into the XML.
        /// </summary>
        public string SerializeSettings()
        {
            var serializeableSettings = new SerializableAlvonixColorActionSettings
            {
                Color = SavedColor
            };

            var xmlSerializer = new XmlSerializer(serializeableSettings.GetType());
            using (var sw = new Utf8StringWriter())
            using (var writer = XmlWriter.Create(sw, new XmlWriterSettings { Indent = false, Encoding = Encoding.UTF8 }))
            {
                xmlSerializer.Serialize(writer, serializeableSettings);

                return sw.ToString();
            }
        }

        /// <summary>
        /// Returns false and leaves all state unchanged when the text is not well-formed XML, has
        /// the wrong root element, or fails to deserialize.
        /// </summary>
        public bool DeserializeSettings(string settings)
        {
            var xmlSerializer = new XmlSerializer(typeof(SerializableAlvonixColorActionSettings));
            using (var sr = new StringReader(settings))
            using (var reader = XmlReader.Create(sr))
            {
                SerializableAlvonixColorActionSettings deserialized;
                try
                {
                    while (reader.Read()) ;

                    // Need to create a new instance of the reader
                    // as we have a call to Read() (which would move the position of the reader)
                    using (var newsr = new StringReader(settings))
                    using (var newReader = XmlReader.Create(newsr))
                    {
                        // CanDeserialize checks that the root element fits
                        // SerializableAlvonixColorActionSettings. If it does not, the text is
                        // rejected without throwing.
                        if (!xmlSerializer.CanDeserialize(newReader))
                        {
                            return false;
                        }

                        deserialized = (SerializableAlvonixColorActionSettings)xmlSerializer.Deserialize(newReader);
                    }
                }
                catch (System.Exception)
                {
                    // Any exception from either reader or the serializer is treated as unreadable
                    // settings.
                    return false;
                }

                SavedColor = deserialized.Color;
                OnPropertyChanged(nameof(SavedColor));

                // Restore copies the loaded value into Color and its index, so the editor shows
                // what was just loaded. A hex value that is not in the list gives index -1.
                Restore();
                return true;
            }
        }

        /// <summary>
        /// Commits the current edit. Only SavedColor is announced, which is what the small display
        /// listens for.
        /// </summary>
        public void Save()
        {
            SavedColor = Color;
            OnPropertyChanged(nameof(SavedColor));
        }

        public void Restore()
        {
            Color = SavedColor;
            // The index is found again by comparing against SendHex, not kept from the last
            // selection.
            SelectedColorIndex = GetIndexFromColor(Color);
            OnPropertyChanged(nameof(Color));
            OnPropertyChanged(nameof(SelectedColorIndex));
        }

        /// <summary>
        /// Linear search that returns the first entry whose SendHex equals the given string
        /// exactly, so case and format must match.
        /// </summary>
        private int GetIndexFromColor(string color)
        {
            for (var i = 0; i < AvailableColors.Count; i++)
            {
                if (AvailableColors[i].SendHex == color)
                {
                    return i;
                }
            }

            return -1;
        }

        private void OnSelectionChange(object sender, SelectionChangedEventArgs e)
        {
            // Maps the selected position to that entry's SendHex. No change notification is raised
            // for Color here.
            Color = AvailableColors[SelectedColorIndex].SendHex;
        }
    }
}
