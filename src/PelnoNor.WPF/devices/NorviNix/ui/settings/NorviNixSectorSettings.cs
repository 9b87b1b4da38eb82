using System.ComponentModel;
using PelnoNor.Localization;

namespace PelnoNor.WPF.devices.NorviNix.ui.settings
{
    /// <summary>
    /// One sector's buzzer and vibration types: the edited ones the settings view binds, and the
    /// saved ones last read from or sent to the device.
    /// </summary>
    public class NorviNixSectorSettings : INotifyPropertyChanged
    {
        private int _buzzerType;
        private int _vibrationType;

        public LocalizableString Name { get; }

        public int BuzzerType
        {
            get => _buzzerType;
            set
            {
                _buzzerType = value;
                OnPropertyChanged(nameof(BuzzerType));
            }
        }

        public int VibrationType
        {
            get => _vibrationType;
            set
            {
                _vibrationType = value;
                OnPropertyChanged(nameof(VibrationType));
            }
        }

        public int SavedBuzzerType { get; set; }

        public int SavedVibrationType { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public NorviNixSectorSettings(LocalizableString name)
        {
            Name = name;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
