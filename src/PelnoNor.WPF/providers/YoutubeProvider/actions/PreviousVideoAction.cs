namespace PelnoNor.WPF.providers.YoutubeProvider.actions
{
    using System.Windows.Controls;
    using System.Windows.Input;

    using Devices;

    using Localization;

    using Providers;
    using Providers.Actions;
    using Providers.UI;

    using SpotifyProvider.utils;

    /// <summary>
    /// Sends a fixed Shift+P shortcut to the focused window and keeps no settings of its own.
    /// </summary>
    public class PreviousVideoAction : Action
    {
        private readonly PreviousVideoActionFactory _factory;
        private readonly YoutubeProvider _provider;

        /// <summary>
        /// Accepts any settings string, including null, because this action has nothing to restore.
        /// </summary>
        public bool LoadSettings(string settings)
        {
            return true;
        }

        #region Implementation of IAction

        public override bool Execute(IDevice device)
        {
            // The key comes first and the modifier second, the same argument order used by the
            // other actions here.
            KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(Key.P), KeyInterop.VirtualKeyFromKey(Key.LeftShift));
            return true;
        }

        public override bool ExecuteUnsaved(IDevice device)
        {
            // There are no unsaved edits for this action, so it behaves the same as a saved run.
            Execute(device);
            return true;
        }

        public override string GetSettings()
        {
            // Null means there is nothing to persist, and LoadSettings accepts that null back.
            return null;
        }

        public override LocalizableString Description { get; }

        public override IActionFactory Factory => _factory;

        public override bool HasSmallDisplay => false;

        public override LocalizableString Name { get; }

        public override ProviderIcon ProviderIcon { get; }

        public override IProvider Provider => _provider;

        public override UserControl Settings => null;

        public override void RestoreSaved()
        {
        }

        public override void SaveSettings()
        {
        }

        #endregion

        public PreviousVideoAction(PreviousVideoActionFactory factory, YoutubeProvider provider)
        {
            _factory = factory;
            _provider = provider;
            Name = _factory.Name;
            Description = _factory.Description;
            // Each action gets its own icon copy, or null if the provider has no icon.
            ProviderIcon = provider.Icon?.Copy();
        }
    }
}
