/*
 * Icon control for the Spotify provider; Copy returns a new, freshly initialised instance built
 * from the XAML rather than this one.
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
    /// Interaction logic for NextTrackActionSettings.xaml
    /// </summary>
    public partial class NextTrackActionSettings : INotifyPropertyChanged
    {
        public bool SavedDesktopApp { get; private set; }

        public bool DesktopApp { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public NextTrackActionSettings()
        {
            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Builds the XML from SavedDesktopApp alone, so a toggle that has not gone through Save is
        /// not written; Indent = false keeps the result on one line.
        /// </summary>
        public string SerializeSettings()
        {
            var controlToSerialize = new SerializableNextTrackActionSettings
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
        /// Returns false for malformed XML, an unexpected root element or any exception while
        /// deserializing, leaving both properties untouched; returns true once the value is loaded.
        /// </summary>
        public bool DeserializeSettings(string settings)
        {
            var xmlSerializer = new XmlSerializer(typeof(SerializableNextTrackActionSettings));

            // First we check if the document is valid before deserializing
            using (var stringReader = new StringReader(settings))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    SerializableNextTrackActionSettings controlSetting;

                    try
                    {
                        // Reading to the end makes malformed XML throw here and land in the catch
                        // before any deserialization is tried.
                        while (xmlReader.Read())
                        {
                            // Do nothing
                        }

                        // A second reader is needed because the first has already consumed the
                        // whole input.
                        using (var stringReader2 = new StringReader(settings))
                        {
                            using (var xmlReader2 = XmlReader.Create(stringReader2))
                            {
                                // CanDeserialize checks whether the root element matches the
                                // serializable type; a mismatch gives false without an exception.
                                if (!xmlSerializer.CanDeserialize(xmlReader2))
                                {
                                    return false;
                                }

                                controlSetting = (SerializableNextTrackActionSettings) xmlSerializer.Deserialize(xmlReader2);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }

                    SavedDesktopApp = controlSetting.DesktopApp;
                    OnPropertyChanged(nameof(SavedDesktopApp));

                    // Restore overwrites the working value with the loaded one, so any unsaved
                    // toggle is discarded.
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
        /// Flips only the working value, which is committed only when Save runs.
        /// </summary>
        private void ToggleDesktopApp(object sender, MouseButtonEventArgs e)
        {
            DesktopApp = !DesktopApp;
            OnPropertyChanged(nameof(DesktopApp));
        }
    }
}
