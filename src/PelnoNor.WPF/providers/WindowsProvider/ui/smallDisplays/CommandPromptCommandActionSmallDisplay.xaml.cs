using System.ComponentModel;
using PelnoNor.WPF.controls;
using PelnoNor.WPF.providers.WindowsProvider.ui.settings;

namespace PelnoNor.WPF.providers.WindowsProvider.ui.smallDisplays
{
    /// <summary>
    /// Interaction logic for CommandPromptCommandActionSmallDisplay.xaml
    /// </summary>
    public partial class CommandPromptCommandActionSmallDisplay : DisposableUserControl, INotifyPropertyChanged
    {
        public string Text { get; private set; } = "";

        private readonly CommandPromptCommandActionSettings _settings;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Text is filled before InitializeComponent so the first binding already reads the saved
        /// command.
        /// </summary>
        public CommandPromptCommandActionSmallDisplay(CommandPromptCommandActionSettings settings)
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
            // Only the saved command is shown; the pending text and the output are ignored.
            if (e.PropertyName != nameof(CommandPromptCommandActionSettings.SavedCommand))
            {
                return;
            }

            UpdateText();
        }

        private void UpdateText()
        {
            Text = _settings.SavedCommand;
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
