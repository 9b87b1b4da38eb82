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
    /// Sends the single key J with no modifier to the focused window, and keeps no settings.
    /// </summary>
    public class RewindAction : Action
    {
        private readonly RewindActionFactory _factory;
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
            // Called with one argument only, so no modifier key is held while J is sent.
            KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(Key.J));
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

        public RewindAction(RewindActionFactory factory, YoutubeProvider provider)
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
