using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;

namespace PelnoNor.WPF.providers.WindowsProvider.ui.settings
{
    /// <summary>
    /// Interaction logic for CommandPromptCommandActionSettings.xaml
    /// </summary>
    public partial class CommandPromptCommandActionSettings : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// SavedCommand is the committed command and Command the text being edited; Save commits
        /// it and Restore discards it.
        /// </summary>
        public string SavedCommand { get; private set; } = "";

        /// <summary>
        /// This setter raises no change event, so Restore raises it itself.
        /// </summary>
        public string Command { get; set; } = "";

        /// <summary>
        /// What the last run printed, standard output and error together.
        /// </summary>
        public string OutputText { get; private set; } = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public CommandPromptCommandActionSettings()
        {
            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void SetOutputText(string text)
        {
            OutputText = text;
            OnPropertyChanged(nameof(OutputText));
        }

        /// <summary>
        /// Only the committed command is written.
        /// </summary>
        public string SerializeSettings()
        {
            var data = new SerializableCommandPromptCommandActionSettings
            {
                Command = SavedCommand
            };
            var serializer = new XmlSerializer(data.GetType());
            using var stringWriter = new Utf8StringWriter();
            using var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings { Indent = false, Encoding = Encoding.UTF8 });
            serializer.Serialize(writer, data);
            return stringWriter.ToString();
        }

        public bool DeserializeSettings(string settings)
        {
            var serializer = new XmlSerializer(typeof(SerializableCommandPromptCommandActionSettings));
            SerializableCommandPromptCommandActionSettings data;

            try
            {
                using var stringReader = new StringReader(settings);
                using var reader = XmlReader.Create(stringReader);

                if (!serializer.CanDeserialize(reader))
                {
                    return false;
                }

                data = (SerializableCommandPromptCommandActionSettings) serializer.Deserialize(reader);
            }
            catch (Exception)
            {
                // Any failure leaves both the saved and the pending command unchanged.
                return false;
            }

            SavedCommand = data.Command;
            OnPropertyChanged(nameof(SavedCommand));
            // A successful load overwrites any pending edit.
            Restore();
            return true;
        }

        public void Save()
        {
            SavedCommand = Command;
            OnPropertyChanged(nameof(SavedCommand));
        }

        public void Restore()
        {
            Command = SavedCommand;
            OnPropertyChanged(nameof(Command));
        }
    }
}
