using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using log4net;
using PelnoNor.Devices;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.TeamsProvider.ui.settings;
using PelnoNor.WPF.providers.TeamsProvider.ui.smallDisplays;
using PelnoNor.WPF.providers.TeamsProvider.utils;


namespace PelnoNor.WPF.providers.TeamsProvider.actions
{
    /// <summary>
    /// Button action that sets the signed-in user's presence to the value chosen in its settings
    /// control. The settings control also feeds the small display, so both show the same presence.
    /// </summary>
    public class ChangePresenceAction : Providers.Actions.Action
    {
        private readonly ChangePresenceActionFactory _factory;
        private readonly TeamsProvider _provider;
        private readonly ChangePresenceActionSettings _settings;
        private readonly ChangePresenceActionSmallDisplay _smallDisplay;

        /// <summary>
        /// Both are shared singletons, so every presence action uses one token source and one
        /// client.
        /// </summary>
        private readonly TokenProvider _tokenProvider = TokenProvider.Instance;
        private readonly GraphClient _graphClient = GraphClient.Instance;

        public override UserControl Settings => _settings;

        public override IActionFactory Factory => _factory;

        public override IProvider Provider => _provider;

        public override Localization.LocalizableString Name { get; }
        public override Localization.LocalizableString Description { get; }
        public override ProviderIcon ProviderIcon { get; }

        public override UserControl SmallDisplay => _smallDisplay;

        public ChangePresenceAction(
            ChangePresenceActionFactory factory,
            TeamsProvider provider)
        {
            _factory = factory;
            _provider = provider;

            Name = _factory.Name;
            Description = _factory.Description;
            // Each action gets its own copy of the provider icon, or null if the provider has
            // none.
            ProviderIcon = provider.Icon?.Copy();

            _settings = new ChangePresenceActionSettings();
            _smallDisplay = new ChangePresenceActionSmallDisplay(_settings);
        }

        public bool LoadSettings(string settings)
        {
            // Returns false when the text cannot be read; the factory then discards the action.
            return _settings.DeserializeSettings(settings);
        }

        public override string GetSettings()
        {
            return _settings.SerializeSettings();
        }

        public override bool Execute(IDevice device)
        {
            // With no usable token nothing is sent, so the press is a no-op until the user logs in
            // through Settings.
            var token = _tokenProvider.GetAuthorizationToken();

            if (string.IsNullOrWhiteSpace(token))
            {
                return false;
            }

            // Runs the request on the thread pool and blocks until it finishes, so Execute returns
            // only after the call completes. A failure in SetPresence surfaces here as an
            // AggregateException.
            Task.Run(() => _graphClient.SetPresence(_settings.Presence, token)).Wait();

            // False is returned even after a successful request.
            return false;
        }

        public override bool ExecuteUnsaved(IDevice device)
        {
            return Execute(device);
        }

        public override void SaveSettings()
        {
            _settings.Save();
        }

        public override void RestoreSaved()
        {
            _settings.Restore();
        }

        /// <summary>
        /// Guarded so a second Dispose call does nothing; the small display is released only on an
        /// explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Disposed)
                return;

            if (disposing)
            {
                _smallDisplay.Dispose();
                _settings.Dispose();
            }

            Disposed = true;
        }
        
    }
}
