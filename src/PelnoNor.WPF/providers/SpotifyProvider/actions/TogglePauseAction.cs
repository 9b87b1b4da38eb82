using System.Windows.Controls;
using System.Windows.Input;
using PelnoNor.Devices;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.SpotifyProvider.ui.icons;
using PelnoNor.WPF.providers.SpotifyProvider.utils;

namespace PelnoNor.WPF.providers.SpotifyProvider.actions {
    /// <summary>
    /// Action representing a toggle play action in the Spotify client
    /// </summary>
    public class TogglePauseAction : Action {
        /// <summary>
        /// Reference to the <see cref="IActionFactory"/> the action was created with
        /// </summary>
        private readonly TogglePauseActionFactory _factory;
        /// <summary>
        /// Reference to the <see cref="IProvider"/> the action is a part of
        /// </summary>
        private readonly SpotifyProvider _provider;

        /// <summary>
        /// Gets the currently visible UI, used when adding the action to the <see cref="ISmartButton"/>
        /// </summary>
        public override UserControl Settings => null;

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
        /// Gets whether or not the action has a small display
        /// </summary>
        public override bool HasSmallDisplay => false;

        /// <summary>
        /// Constructor used when creating the action
        /// </summary>
        /// <param name="factory"><see cref="TogglePauseActionFactory"/> the action was created with</param>
        /// <param name="provider"><see cref="SpotifyProvider"/> the action is a part provider of</param>
        public TogglePauseAction(TogglePauseActionFactory factory, SpotifyProvider provider) {
            // The factory reference is kept so Factory can hand it back to whoever needs to
            // recreate this action type.
            _factory  = factory;
            _provider = provider;

            // Name and description are shared with the factory, so every toggle action shows the
            // same localized text.
            Name        = _factory.Name;
            Description = _factory.Description;

            // A copy of the provider icon is taken per action; if the provider has no icon the
            // action simply has none.
            ProviderIcon = provider.Icon?.Copy();
        }

        /// <summary>
        /// Give settings back to the action, used when loading saved actions
        /// </summary>
        /// <param name="settings">String describing the settings</param>
        /// <returns>True if settings were sucessfull loaded, false if not</returns>
        public bool LoadSettings(string settings) {
            // The action stores no settings, so any saved string, including null, is accepted and
            // loading never fails.
            return true;
        }

        /// <summary>
        /// Get settings which the action uses for saving, this is a stringified version of the settings in the action
        /// </summary>
        /// <returns>String describing the settings, custom delimiters and such can be used in this context</returns>
        public override string GetSettings() {
            // Nothing is persisted for this action, so the saved settings string is always null.
            return null;
        }

        /// <summary>
        /// Called by the <see cref="ISmartButton"/> when the action is meant to do something
        /// </summary>
        /// <param name="device"><see cref="IDevice"/> associated with the button, that has requested the execution</param>
        /// <returns>True if the <see cref="ISmartButton"/> should treat the action as executed</returns>
        public override bool Execute(IDevice device) {
            // The press is simulated as a Space key through KeyHandler; it goes to whatever window
            // has focus, so it only toggles playback when the player is the focused window.
            KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(Key.Space));
            // Always reported as executed, since sending the key gives no feedback on whether
            // playback changed.
            return true;
        }

        /// <summary>
        /// Called by the <see cref="ISmartButton"/> when the action is meant to do something and has not been saved in the system
        /// </summary>
        /// <param name="device"><see cref="IDevice"/> associated with the button, that has requested the execution</param>
        /// <returns>True if the <see cref="ISmartButton"/> should treat the action as executed</returns>
        public override bool ExecuteUnsaved(IDevice device) {
            // With no settings there is no difference between saved and unsaved state, so this
            // runs the same key press.
            Execute(device);
            return true;
        }

        /// <summary>
        /// Called by the <see cref="ISettingsManager"/> when the action is meant to be saved to the system
        /// </summary>
        public override void SaveSettings() {}

        /// <summary>
        /// Called by the <see cref="ISettingsManager"/> when someone has requested to restore the settings to the values stored in the last save
        /// </summary>
        public override void RestoreSaved() {}
    }
}
