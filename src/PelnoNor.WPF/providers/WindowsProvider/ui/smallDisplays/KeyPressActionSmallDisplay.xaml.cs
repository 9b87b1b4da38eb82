using System.ComponentModel;
using PelnoNor.WPF.controls;
using PelnoNor.WPF.providers.WindowsProvider.ui.settings;

namespace PelnoNor.WPF.providers.WindowsProvider.ui.smallDisplays
{
    /// <summary>
    /// Interaction logic for KeyPressActionSmallDisplay.xaml
    /// </summary>
    public partial class KeyPressActionSmallDisplay : DisposableUserControl, INotifyPropertyChanged
    {
        public string Text { get; private set; } = "";

        private readonly KeyPressActionSettings _settings;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Text is filled before InitializeComponent so the first binding already reads the saved
        /// combination.
        /// </summary>
        public KeyPressActionSmallDisplay(KeyPressActionSettings settings)
        {
            _settings = settings;
            _settings.PropertyChanged += OnSettingsPropertyChanged;
            UpdateText();

            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the saved combination is shown, so pending edits do not change the display.
            if (e.PropertyName != nameof(KeyPressActionSettings.SavedModifierVirtualKeyCodes) &&
                e.PropertyName != nameof(KeyPressActionSettings.SavedKeyVirtualKeyCode))
            {
                return;
            }

            UpdateText();
        }

        private void UpdateText()
        {
            Text = KeyPressActionSettings.GetShownKeys(_settings.SavedModifierVirtualKeyCodes, _settings.SavedKeyVirtualKeyCode);
            OnPropertyChanged(nameof(Text));
        }

        protected override void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                // The settings control can outlive this display, so the handler is removed here.
                _settings.PropertyChanged -= OnSettingsPropertyChanged;
            }

            Disposed = true;
        }
    }
}
