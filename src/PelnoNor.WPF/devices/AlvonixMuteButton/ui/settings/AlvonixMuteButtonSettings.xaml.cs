using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;
using PelnoNor.Localization;
using PelnoNor.WPF.devices.AlvonixMuteButton.utils;
using PelnoNor.WPF.devices.utils;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.ui.settings
{
    /// <summary>
    /// Interaction logic for AlvonixMuteButtonSettings.xaml. Holds the edited values the view binds
    /// and the saved ones the device works with; Save makes the edited values the saved ones.
    /// </summary>
    public partial class AlvonixMuteButtonSettings : UserControl, INotifyPropertyChanged
    {
        private const string LocPrefix = "NorviNix:devices.AlvonixMuteButton.localization.AlvonixMuteButtonLoc:";

        private string _serialNumber;

        public int SavedSingleTapTerm { get; private set; } = new SerializableAlvonixMuteButtonSettings().SingleTapTerm;
        public int SavedDoubleTapTerm { get; private set; } = new SerializableAlvonixMuteButtonSettings().DoubleTapTerm;
        public string SavedPressedColor { get; private set; } = new SerializableAlvonixMuteButtonSettings().PressedColor;
        public string SavedReleasedColor { get; private set; } = new SerializableAlvonixMuteButtonSettings().ReleasedColor;

        public int SingleTapTerm { get; set; }
        public int DoubleTapTerm { get; set; }

        /// <summary>
        /// The selections index AvailableColors; a saved colour matching no SendHex selects
        /// nothing (-1) and is kept until another colour is chosen.
        /// </summary>
        public int SelectedPressedColorIndex { get; set; }
        public int SelectedReleasedColorIndex { get; set; }

        public List<SendableColor> AvailableColors { get; } = new List<SendableColor>
        {
            new SendableColor("#40434D", "#000000", Loc("Colors.Off")),
            new SendableColor("#FFFFFF", "#FFFFFF", Loc("Colors.On")),
            new SendableColor("#EF3C4A", "#FF0000", Loc("Colors.Red")),
            new SendableColor("#59BB58", "#00FF00", Loc("Colors.Green")),
            new SendableColor("#3C42EF", "#0000FF", Loc("Colors.Blue")),
            new SendableColor("#FECD0B", "#FFFF00", Loc("Colors.Yellow")),
            new SendableColor("#42C6ED", "#00FFFF", Loc("Colors.Cyan")),
            new SendableColor("#DA70EF", "#FF00FF", Loc("Colors.Magenta")),
        };

        public LocalizableString InteractionTitle { get; } = Loc("Settings.InteractionTitle");
        public LocalizableString SingleTapTermLabel { get; } = Loc("Settings.SingleTapTerm");
        public LocalizableString DoubleTapTermLabel { get; } = Loc("Settings.DoubleTapTerm");
        public LocalizableString ColorsTitle { get; } = Loc("Settings.ColorsTitle");
        public LocalizableString PressedColorLabel { get; } = Loc("Settings.PressedColor");
        public LocalizableString ReleasedColorLabel { get; } = Loc("Settings.ReleasedColor");
        public LocalizableString SerialNumberLabel { get; } = Loc("Settings.SerialNumber");

        public string SerialNumber
        {
            get => _serialNumber;
            set
            {
                _serialNumber = value;
                OnPropertyChanged(nameof(SerialNumber));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public AlvonixMuteButtonSettings()
        {
            // Set before InitializeComponent so the bound values start on the saved ones.
            SingleTapTerm = SavedSingleTapTerm;
            DoubleTapTerm = SavedDoubleTapTerm;
            SelectedPressedColorIndex = GetIndexFromColor(SavedPressedColor);
            SelectedReleasedColorIndex = GetIndexFromColor(SavedReleasedColor);
            InitializeComponent();
        }

        private static LocalizableString Loc(string key)
        {
            return new LocalizableString(new LocExtension(LocPrefix + key));
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string SerializeSettings()
        {
            var serializableSettings = new SerializableAlvonixMuteButtonSettings
            {
                SingleTapTerm = SavedSingleTapTerm,
                DoubleTapTerm = SavedDoubleTapTerm,
                PressedColor = SavedPressedColor,
                ReleasedColor = SavedReleasedColor
            };

            var xmlSerializer = new XmlSerializer(serializableSettings.GetType());
            using (var sw = new Utf8StringWriter())
            using (var writer = XmlWriter.Create(sw, new XmlWriterSettings { Indent = false, Encoding = Encoding.UTF8 }))
            {
                xmlSerializer.Serialize(writer, serializableSettings);

                return sw.ToString();
            }
        }

        /// <summary>
        /// False when the string is not these settings; the saved values then stay as they are.
        /// </summary>
        public bool DeserializeSettings(string settings)
        {
            var xmlSerializer = new XmlSerializer(typeof(SerializableAlvonixMuteButtonSettings));
            SerializableAlvonixMuteButtonSettings deserialized;
            try
            {
                using (var sr = new StringReader(settings))
                using (var reader = XmlReader.Create(sr))
                {
                    if (!xmlSerializer.CanDeserialize(reader))
                    {
                        return false;
                    }

                    deserialized = (SerializableAlvonixMuteButtonSettings)xmlSerializer.Deserialize(reader);
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            SavedSingleTapTerm = deserialized.SingleTapTerm;
            SavedDoubleTapTerm = deserialized.DoubleTapTerm;
            SavedPressedColor = deserialized.PressedColor;
            SavedReleasedColor = deserialized.ReleasedColor;
            Restore();
            return true;
        }

        public void Save()
        {
            SavedSingleTapTerm = SingleTapTerm;
            SavedDoubleTapTerm = DoubleTapTerm;
            if (SelectedPressedColorIndex >= 0)
            {
                SavedPressedColor = AvailableColors[SelectedPressedColorIndex].SendHex;
            }

            if (SelectedReleasedColorIndex >= 0)
            {
                SavedReleasedColor = AvailableColors[SelectedReleasedColorIndex].SendHex;
            }
        }

        /// <summary>
        /// Discards the edits by reloading them from the saved values.
        /// </summary>
        public void Restore()
        {
            SetEdited(SavedSingleTapTerm, SavedDoubleTapTerm, SavedPressedColor, SavedReleasedColor);
        }

        /// <summary>
        /// Puts the edited values to the defaults; Save makes them the saved ones.
        /// </summary>
        public void RestoreDefaults()
        {
            var defaults = new SerializableAlvonixMuteButtonSettings();
            SetEdited(defaults.SingleTapTerm, defaults.DoubleTapTerm, defaults.PressedColor, defaults.ReleasedColor);
        }

        private void SetEdited(int singleTapTerm, int doubleTapTerm, string pressedColor, string releasedColor)
        {
            SingleTapTerm = singleTapTerm;
            DoubleTapTerm = doubleTapTerm;
            SelectedPressedColorIndex = GetIndexFromColor(pressedColor);
            SelectedReleasedColorIndex = GetIndexFromColor(releasedColor);
            OnPropertyChanged(nameof(SingleTapTerm));
            OnPropertyChanged(nameof(DoubleTapTerm));
            OnPropertyChanged(nameof(SelectedPressedColorIndex));
            OnPropertyChanged(nameof(SelectedReleasedColorIndex));
        }

        /// <summary>
        /// The match is an exact, case-sensitive compare with SendHex; no match gives -1.
        /// </summary>
        private int GetIndexFromColor(string color)
        {
            return AvailableColors.FindIndex(c => c.SendHex == color);
        }
    }
}
