using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;
using PelnoNor.Localization;
using PelnoNor.WPF.devices.utils;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.ui.settings
{
    /// <summary>
    /// Interaction logic for NorviNixSettings.xaml. Holds the edited values the view binds and the
    /// saved ones the device works with; Save makes the edited values the saved ones.
    /// </summary>
    public partial class NorviNixSettings : UserControl, INotifyPropertyChanged
    {
        private const string LocPrefix = "NorviNix:devices.NorviNix.localization.NorviNixLoc:";

        /// <summary>
        /// The sector types RestoreDefaults puts back: no beep, a short vibration.
        /// </summary>
        private const int DefaultBuzzerType = 0;
        private const int DefaultVibrationType = 1;

        private string _serialNumber;
        private string _firmwareVersion;

        public int SavedSingleTapTerm { get; private set; } = new SerializableNorviNixSettings().SingleTapTerm;
        public int SavedDoubleTapTerm { get; private set; } = new SerializableNorviNixSettings().DoubleTapTerm;
        public int SingleTapTerm { get; set; }
        public int DoubleTapTerm { get; set; }

        /// <summary>
        /// In the order of the interaction providers and of the sector settings bytes.
        /// </summary>
        public List<NorviNixSectorSettings> Sectors { get; } = new List<NorviNixSectorSettings>
        {
            new NorviNixSectorSettings(Loc("Buttons.TopLeftName")),
            new NorviNixSectorSettings(Loc("Buttons.TopRightName")),
            new NorviNixSectorSettings(Loc("Buttons.BottomLeftName")),
            new NorviNixSectorSettings(Loc("Buttons.BottomRightName")),
        };

        /// <summary>
        /// The list index is the type number the device uses.
        /// </summary>
        public List<LocalizableString> BuzzerTypes { get; } = new List<LocalizableString>
        {
            Loc("BuzzerTypes.0"), Loc("BuzzerTypes.1"), Loc("BuzzerTypes.2"), Loc("BuzzerTypes.3"),
        };

        public List<LocalizableString> VibrationTypes { get; } = new List<LocalizableString>
        {
            Loc("VibrationTypes.0"), Loc("VibrationTypes.1"), Loc("VibrationTypes.2"), Loc("VibrationTypes.3"),
        };

        public LocalizableString InteractionTitle { get; } = Loc("Settings.InteractionTitle");
        public LocalizableString SingleTapTermLabel { get; } = Loc("Settings.SingleTapTerm");
        public LocalizableString DoubleTapTermLabel { get; } = Loc("Settings.DoubleTapTerm");
        public LocalizableString BuzzerTitle { get; } = Loc("Settings.BuzzerTitle");
        public LocalizableString VibrationTitle { get; } = Loc("Settings.VibrationTitle");
        public LocalizableString SerialNumberLabel { get; } = Loc("Settings.SerialNumber");
        public LocalizableString FirmwareVersionLabel { get; } = Loc("Settings.FirmwareVersion");

        public string SerialNumber
        {
            get => _serialNumber;
            set
            {
                _serialNumber = value;
                OnPropertyChanged(nameof(SerialNumber));
            }
        }

        public string FirmwareVersion
        {
            get => _firmwareVersion;
            set
            {
                _firmwareVersion = value;
                OnPropertyChanged(nameof(FirmwareVersion));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public NorviNixSettings()
        {
            SingleTapTerm = SavedSingleTapTerm;
            DoubleTapTerm = SavedDoubleTapTerm;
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
            var serializableSettings = new SerializableNorviNixSettings
            {
                SingleTapTerm = SavedSingleTapTerm,
                DoubleTapTerm = SavedDoubleTapTerm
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
            var xmlSerializer = new XmlSerializer(typeof(SerializableNorviNixSettings));
            SerializableNorviNixSettings deserialized;
            try
            {
                using (var sr = new StringReader(settings))
                using (var reader = XmlReader.Create(sr))
                {
                    if (!xmlSerializer.CanDeserialize(reader))
                    {
                        return false;
                    }

                    deserialized = (SerializableNorviNixSettings)xmlSerializer.Deserialize(reader);
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            SavedSingleTapTerm = deserialized.SingleTapTerm;
            SavedDoubleTapTerm = deserialized.DoubleTapTerm;
            Restore();
            return true;
        }

        /// <summary>
        /// Takes the sector types the device reported as both the saved and the edited ones.
        /// </summary>
        public void SetSectorSettings(int[] buzzerTypes, int[] vibrationTypes)
        {
            for (var i = 0; i < Sectors.Count; i++)
            {
                Sectors[i].SavedBuzzerType = buzzerTypes[i];
                Sectors[i].SavedVibrationType = vibrationTypes[i];
                Sectors[i].BuzzerType = buzzerTypes[i];
                Sectors[i].VibrationType = vibrationTypes[i];
            }
        }

        public void Save()
        {
            SavedSingleTapTerm = SingleTapTerm;
            SavedDoubleTapTerm = DoubleTapTerm;
            foreach (var sector in Sectors)
            {
                sector.SavedBuzzerType = sector.BuzzerType;
                sector.SavedVibrationType = sector.VibrationType;
            }
        }

        /// <summary>
        /// Discards the edits by reloading them from the saved values.
        /// </summary>
        public void Restore()
        {
            SingleTapTerm = SavedSingleTapTerm;
            DoubleTapTerm = SavedDoubleTapTerm;
            foreach (var sector in Sectors)
            {
                sector.BuzzerType = sector.SavedBuzzerType;
                sector.VibrationType = sector.SavedVibrationType;
            }

            OnPropertyChanged(nameof(SingleTapTerm));
            OnPropertyChanged(nameof(DoubleTapTerm));
        }

        /// <summary>
        /// Puts the edited values to the defaults; Save makes them the saved ones.
        /// </summary>
        public void RestoreDefaults()
        {
            var defaults = new SerializableNorviNixSettings();
            SingleTapTerm = defaults.SingleTapTerm;
            DoubleTapTerm = defaults.DoubleTapTerm;
            foreach (var sector in Sectors)
            {
                sector.BuzzerType = DefaultBuzzerType;
                sector.VibrationType = DefaultVibrationType;
            }

            OnPropertyChanged(nameof(SingleTapTerm));
            OnPropertyChanged(nameof(DoubleTapTerm));
        }
    }
}
