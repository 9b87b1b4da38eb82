/*
 * Same two-copy pattern for the previous-track action: DesktopApp is the editable value changed by
 * ToggleDesktopApp, and SavedDesktopApp is what has been committed. Save moves the edit into the
 * committed copy, and Restore reverts the edit to it, both raising PropertyChanged for bindings.
 * Serialization covers the committed copy only. A successful load replaces it and then reverts the
 * edit, so a loaded setting also becomes the current edit.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;

namespace PelnoNor.WPF.providers.SpotifyProvider.ui.settings
{
    /// <summary>
    /// Interaction logic for PreviousTrackActionSettings.xaml
    /// </summary>
    public partial class PreviousTrackActionSettings : INotifyPropertyChanged
    {
        public bool SavedDesktopApp { get; private set; }

        public bool DesktopApp { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public PreviousTrackActionSettings()
        {
            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Only SavedDesktopApp goes into the XML, so pending edits are left out; the writer is set
        /// not to indent, giving single-line output.
        /// </summary>
        public string SerializeSettings()
        {
            var controlToSerialize = new SerializablePreviousTrackActionSettings
            {
                DesktopApp = SavedDesktopApp
            };

            var xmlSerializer = new XmlSerializer(controlToSerialize.GetType());
            using (var stringWriter = new Utf8StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(
                    stringWriter,
                    new XmlWriterSettings {Indent = false, Encoding = Encoding.UTF8}))
                {
                    xmlSerializer.Serialize(xmlWriter, controlToSerialize);
                    return stringWriter.ToString();
                }
            }
        }

        /// <summary>
        /// On malformed input, a root the serializer does not accept, or any thrown exception, it
        /// returns false and changes nothing; otherwise it stores the value and returns true.
        /// </summary>
        public bool DeserializeSettings(string settings)
        {
            var xmlSerializer = new XmlSerializer(typeof(SerializablePreviousTrackActionSettings));

            // First we check if the document is valid before deserializing
            using (var stringReader = new StringReader(settings))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    SerializablePreviousTrackActionSettings controlSetting;

                    try
                    {
                        // This pass only checks well-formedness: a parse error throws inside the
                        // try and turns into a false result.
                        while (xmlReader.Read())
                        {
                            // Do nothing
                        }

                        // The first reader is already at end of input, so parsing starts again on
                        // a new reader.
                        using (var stringReader2 = new StringReader(settings))
                        {
                            using (var xmlReader2 = XmlReader.Create(stringReader2))
                            {
                                // If the root element is not one the serializer recognises, false
                                // is returned here rather than an exception being thrown.
                                if (!xmlSerializer.CanDeserialize(xmlReader2))
                                {
                                    return false;
                                }

                                controlSetting = (SerializablePreviousTrackActionSettings) xmlSerializer.Deserialize(xmlReader2);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }

                    SavedDesktopApp = controlSetting.DesktopApp;
                    OnPropertyChanged(nameof(SavedDesktopApp));

                    // Resets DesktopApp to the freshly loaded value, dropping whatever edit was
                    // pending.
                    Restore();

                    return true;
                }
            }
        }

        public void Save()
        {
            SavedDesktopApp = DesktopApp;
            OnPropertyChanged(nameof(SavedDesktopApp));
        }

        public void Restore()
        {
            DesktopApp = SavedDesktopApp;
            OnPropertyChanged(nameof(DesktopApp));
        }

        /// <summary>
        /// Mouse handler that changes only the editable copy; Save must run before the change is
        /// serialized.
        /// </summary>
        private void ToggleDesktopApp(object sender, MouseButtonEventArgs e)
        {
            DesktopApp = !DesktopApp;
            OnPropertyChanged(nameof(DesktopApp));
        }
    }
}
