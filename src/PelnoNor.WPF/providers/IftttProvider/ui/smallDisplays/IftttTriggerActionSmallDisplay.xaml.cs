/*
 * Shows an IFTTT trigger action's id in a compact display by mirroring the settings object's
 * IftttId into a bindable property. The constructor subscribes to the settings' change
 * notifications. Each refresh copies the id and raises this control's own PropertyChanged.
 * Disposing detaches the subscription.
 */
using System.ComponentModel;

using PelnoNor.WPF.controls;
using PelnoNor.WPF.providers.IftttProvider.ui.settings;

namespace PelnoNor.WPF.providers.IftttProvider.ui.smallDisplays
{
    /// <summary>
    /// Interaction logic for IftttTriggerActionSmallDisplay.xaml
    /// </summary>
    public partial class IftttTriggerActionSmallDisplay : DisposableUserControl, INotifyPropertyChanged
    {
        public string IftttId { get; private set; } = "";

        private readonly IftttTriggerActionSettings _settings;

        public event PropertyChangedEventHandler? PropertyChanged;

        public IftttTriggerActionSmallDisplay(IftttTriggerActionSettings settings)
        {
            _settings = settings;
            _settings.PropertyChanged += OnSettingsPropertyChanged;

            // Fills IftttId before the markup loads, so it starts from the settings' current
            // value.
            UpdateId();

            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnSettingsPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IftttId))
            {
                return;
            }

            UpdateId();
        }

        private void UpdateId()
        {
            // A null id becomes an empty string, so this property never holds null.
            IftttId = _settings.IftttId ?? "";
            OnPropertyChanged(nameof(IftttId));
        }

        protected override void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                // Unsubscribing stops the settings object from holding a reference to this control
                // and updating it after disposal.
                _settings.PropertyChanged -= OnSettingsPropertyChanged;
            }

            Disposed = true;
        }
    }
}
