namespace PelnoNor.WPF.providers.YoutubeProvider.actions
{
    using System.Threading;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Devices;

    using Localization;

    using Providers;
    using Providers.Actions;
    using Providers.UI;

    using SpotifyProvider.utils;

    /// <summary>
    /// Sends Alt+Left and then Alt+Right to the focused window, and keeps no settings.
    /// </summary>
    public class SkipAdAction : Action
    {
        private readonly SkipAdActionFactory _factory;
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
            KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(Key.Left), KeyInterop.VirtualKeyFromKey(Key.LeftAlt));
            // Waits 32 ms so the first combination is handled before the second one arrives. This
            // blocks the calling thread for that time.
            Thread.Sleep(32);
            KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(Key.Right), KeyInterop.VirtualKeyFromKey(Key.LeftAlt));
            return true;
        }

        public override bool ExecuteUnsaved(IDevice device)
        {
            // There are no unsaved edits for this action, so it behaves the same as a saved run,
            // including the pause.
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

        public SkipAdAction(SkipAdActionFactory factory, YoutubeProvider provider)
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
