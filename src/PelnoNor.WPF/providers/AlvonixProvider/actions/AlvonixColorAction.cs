using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using PelnoNor.Devices;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.AlvonixProvider.ui.settings;
using PelnoNor.WPF.providers.AlvonixProvider.ui.warnings;

namespace PelnoNor.WPF.providers.AlvonixProvider.actions {
    /// <summary>
    /// Action setting the color of the light through the tray application
    /// </summary>
    public class AlvonixColorAction : Action {
        /// <summary>
        /// Reference to the <see cref="IActionFactory"/> the action was created with
        /// </summary>
        private readonly AlvonixColorActionFactory _factory;
        /// <summary>
        /// Reference to the <see cref="IProvider"/> the action is a part of
        /// </summary>
        private readonly AlvonixProvider _provider;
        /// <summary>
        /// Reference to the <see cref="UserControl"/> displaying the stored color
        /// </summary>
        private readonly ui.smallDisplays.AlvonixColorActionSmallDisplay _smallDisplay;

        /// <summary>
        /// Gets the currently visible UI, used when adding the action to the <see cref="ISmartButton"/>
        /// </summary>
        public override UserControl Settings => _alvonixColorActionSettings;

        /// <summary>
        /// Gets the <see cref="IActionFactory"/> the action was created with
        /// </summary>
        public override IActionFactory Factory => _factory;

        /// <summary>
        /// Gets the <see cref="IProvider"/> the action is a part of
        /// </summary>
        public override IProvider Provider => _provider;

        /// <summary>
        /// Gets the name of the action
        /// </summary>
        public override LocalizableString Name { get; }

        /// <summary>
        /// Gets the description of the action
        /// </summary>
        public override LocalizableString Description { get; }

        /// <summary>
        /// Gets the icon for the action, mostly used when displaying an action
        /// </summary>
        public override ProviderIcon ProviderIcon { get; }

        /// <summary>
        /// Gets the small display used when adding the action to the <see cref="ISmartButton"/>
        /// </summary>
        public override UserControl SmallDisplay => _smallDisplay;

        /// <summary>
        /// Settings UI holding the selected and the saved color of the action
        /// </summary>
        private readonly ui.settings.AlvonixColorActionSettings _alvonixColorActionSettings = new AlvonixColorActionSettings();

        /// <summary>
        /// Constructor used when creating the action
        /// </summary>
        /// <param name="factory"><see cref="AlvonixColorActionFactory"/> the action was created with</param>
        /// <param name="provider"><see cref="AlvonixProvider"/> the action is a part provider of</param>
        public AlvonixColorAction(AlvonixColorActionFactory factory, AlvonixProvider provider) {
            // The factory reference is kept so Factory can hand it back; the provider gives access
            // to the shared pipe.
            _factory  = factory;
            _provider = provider;

            Name        = _factory.Name;
            Description = _factory.Description;

            // A copy of the provider icon is taken per action; if the provider has no icon the
            // action has none.
            ProviderIcon = provider.Icon?.Copy();
            // The small display gets the same settings object, so it reflects the colour picked in
            // the settings UI.
            _smallDisplay = new ui.smallDisplays.AlvonixColorActionSmallDisplay(_alvonixColorActionSettings);
        }

        /// <summary>
        /// Give settings back to the action, used when loading saved actions
        /// </summary>
        /// <param name="settings">String describing the settings</param>
        /// <returns>True if settings were sucessfull loaded, false if not</returns>
        public bool LoadSettings(string settings) {
            // Returns false for a string the settings UI cannot read, which makes the factory
            // discard this action.
            return _alvonixColorActionSettings.DeserializeSettings(settings);
        }

        /// <summary>
        /// Get settings which the action uses for saving, this is a stringified version of the settings in the action
        /// </summary>
        /// <returns>String describing the settings, custom delimiters and such can be used in this context</returns>
        public override string GetSettings() {
            return _alvonixColorActionSettings.SerializeSettings();
        }

        /// <summary>
        /// Called by the <see cref="ISmartButton"/> when the action is meant to do something
        /// </summary>
        /// <param name="device"><see cref="IDevice"/> associated with the button, that has requested the execution</param>
        /// <returns>True if the <see cref="ISmartButton"/> should treat the action as executed</returns>
        public override bool Execute(IDevice device) {
            // Execute uses the saved colour, not the one currently selected; ConvertFromString
            // throws if the stored value is not a valid colour, e.g. "#FF0000" becomes "COLOR 255
            // 0 0".
            var color = (Color) ColorConverter.ConvertFromString(_alvonixColorActionSettings.SavedColor);
            // Sending runs off the calling thread so a button press never waits on the pipe; the
            // result is not observed.
            Task.Run(async () => {
                await _provider.PipeClient.WriteLineAsync($"COLOR {color.R} {color.G} {color.B}");
            });
            // Reported as executed even if the light is unreachable, since WriteLineAsync drops
            // messages while disconnected.
            return true;
        }

        /// <summary>
        /// Called by the <see cref="ISmartButton"/> when the action is meant to do something and has not been saved in the system
        /// </summary>
        /// <param name="device"><see cref="IDevice"/> associated with the button, that has requested the execution</param>
        /// <returns>True if the <see cref="ISmartButton"/> should treat the action as executed</returns>
        public override bool ExecuteUnsaved(IDevice device) {
            // Only the unsaved path checks the connection, so a user testing a colour sees a
            // warning instead of nothing happening.
            if (!_provider.PipeClient.Connected())
            {
                // The popup is a WPF element, so it must be created on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var errorDisplay = new NotConnectedWarningPopup
                    {
                        PlacementTarget = Application.Current.MainWindow,
                        Placement = PlacementMode.Center,
                        IsOpen = true
                    };
                });
                // Still reported as executed after the warning is shown.
                return true;
            }
            // Uses the colour currently selected in the settings UI, which may not be saved yet.
            var color = (Color) ColorConverter.ConvertFromString(_alvonixColorActionSettings.Color);
            Task.Run(async () => {
                await _provider.PipeClient.WriteLineAsync($"COLOR {color.R} {color.G} {color.B}");
            });
            return true;
        }

        /// <summary>
        /// Called by the <see cref="ISettingsManager"/> when the action is meant to be saved to the system
        /// </summary>
        public override void SaveSettings() {
            // Makes the currently selected colour the saved one used by Execute.
            _alvonixColorActionSettings.Save();
        }

        /// <summary>
        /// Called by the <see cref="ISettingsManager"/> when someone has requested to restore the settings to the values stored in the last save
        /// </summary>
        public override void RestoreSaved() {
            // Puts the selected colour back to the last saved value.
            _alvonixColorActionSettings.Restore();
        }
        
        /// <summary>
        /// Disposes of the resources used by the AlvonixColorAction.
        /// </summary>
        /// <param name="disposing">Indicates whether the object is being disposed or garbage collected.</param>
        protected override void Dispose(bool disposing) {
            // Repeated calls do nothing after the first.
            if (Disposed) return;

            // The small display is only disposed on explicit disposal, not from a finalizer.
            if (disposing) _smallDisplay.Dispose();

            Disposed = true;
        }
    }
}
