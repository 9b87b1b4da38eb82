/*
 * Compact view of a change-presence action that shows the name of the settings panel's working
 * Presence. It listens to the panel's PropertyChanged and refreshes only for "Presence", so it
 * follows the live selection, including Restore and loading, rather than SavedPresence. The
 * subscription is taken in the constructor and released in Dispose(bool), since the settings panel
 * would otherwise keep this control referenced.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PelnoNor.Localization;
using PelnoNor.WPF.controls;
using PelnoNor.WPF.providers.TeamsProvider.ui.settings;
using PelnoNor.WPF.providers.TeamsProvider.utils;

namespace PelnoNor.WPF.providers.TeamsProvider.ui.smallDisplays
{
    /// <summary>
    ///     Interaction logic for ChangePresenceActionSmallDisplay.xaml
    /// </summary>
    public partial class ChangePresenceActionSmallDisplay : DisposableUserControl, INotifyPropertyChanged
    {
        private readonly ChangePresenceActionSettings _settings;
        /// <summary>
        /// Holds an empty localizable string until the constructor copies the panel's value.
        /// </summary>
        public LocalizableString Availability { get; private set; } = new LocalizableString("");

        public ChangePresenceActionSmallDisplay(ChangePresenceActionSettings settings)
        {
            _settings = settings;
            _settings.PropertyChanged += OnSettingsPropertyChanged;
            // Read before InitializeComponent, so Availability is already set when the XAML
            // bindings are created.
            UpdateAvailability();
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to SavedPresence, LoggedIn or the index are ignored, so Save alone does not
            // refresh the display.
            if (e.PropertyName != "Presence") return;

            UpdateAvailability();
        }

        private void UpdateAvailability()
        {
            Availability = _settings.Presence.Name;
            OnPropertyChanged("Availability");
        }

        /// <summary>
        /// A repeat call returns early on the base Disposed flag. The handler is removed only on
        /// explicit disposal (disposing true), but the flag is set in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Disposed) return;

            if (disposing)
            {
                _settings.PropertyChanged -= OnSettingsPropertyChanged;
            }

            Disposed = true;
        }
    }
}
