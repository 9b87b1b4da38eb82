/*
 * A small display that shows which color a settings control has committed. It subscribes to the
 * settings' PropertyChanged and, whenever SavedColor changes, looks up the matching SendableColor
 * and announces it. Dispose removes the subscription.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using PelnoNor.WPF.controls;
using PelnoNor.WPF.providers.AlvonixProvider.ui.settings;
using PelnoNor.WPF.providers.AlvonixProvider.utils;

namespace PelnoNor.WPF.providers.AlvonixProvider.ui.smallDisplays
{
    /// <summary>
    /// Interaction logic for AlvonixColorActionSmallDisplay.xaml
    /// </summary>
    public partial class AlvonixColorActionSmallDisplay : DisposableUserControl, INotifyPropertyChanged
    {
        private readonly AlvonixColorActionSettings _settings;
        public SendableColor Color { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public AlvonixColorActionSmallDisplay(AlvonixColorActionSettings settings)
        {
            _settings = settings;
            // Subscribing holds this display in the settings' event list until Dispose removes it.
            _settings.PropertyChanged += OnSettingsPropertyChanged;
            UpdateColor();

            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The string must match the name that AlvonixColorActionSettings raises for
            // SavedColor. Changes to the edited Color are ignored until they are saved.
            if (e.PropertyName != "SavedColor")
            {
                return;
            }

            UpdateColor();
        }

        private void UpdateColor()
        {
            // Gives null when SavedColor matches no entry's SendHex.
            Color = _settings.AvailableColors.FirstOrDefault(c => c.SendHex == _settings.SavedColor);
            OnPropertyChanged("Color");
        }

        /// <summary>
        /// The Disposed flag makes repeated calls do nothing, so the handler is removed only once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                _settings.PropertyChanged -= OnSettingsPropertyChanged;
            }

            Disposed = true;
        }
    }
}
