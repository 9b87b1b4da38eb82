using System.Threading.Tasks;
using System.Windows.Controls;
using log4net;
using PelnoNor.Devices;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.TeamsProvider.ui.settings;
using PelnoNor.WPF.providers.TeamsProvider.utils;

namespace PelnoNor.WPF.providers.TeamsProvider.actions
{
    /// <summary>
    /// Button action that removes the presence override. It has no options, so its settings hold
    /// nothing to save and it shows no small display.
    /// </summary>
    public class ClearPresenceAction : Providers.Actions.Action
    {
        private readonly ClearPresenceActionFactory _factory;

        private readonly ClearPresenceActionSettings _settings = new ClearPresenceActionSettings();

        private readonly TokenProvider _tokenProvider = TokenProvider.Instance;
        private readonly GraphClient _graphClient = GraphClient.Instance;

        public override UserControl Settings => _settings;
        public override IActionFactory Factory => _factory;

        private readonly TeamsProvider _provider;
        public override IProvider Provider => _provider;

        public override Localization.LocalizableString Name { get; }
        public override Localization.LocalizableString Description { get; }
        public override ProviderIcon ProviderIcon { get; }

        public override bool HasSmallDisplay => false;

        public ClearPresenceAction(
            ClearPresenceActionFactory factory,
            TeamsProvider provider)
        {
            _factory = factory;
            _provider = provider;

            Name = _factory.Name;
            Description = _factory.Description;
            ProviderIcon = provider.Icon?.Copy();
        }

        /// <summary>
        /// Any stored text, including null, is accepted because there is nothing to read.
        /// </summary>
        public bool LoadSettings(string settings)
        {
            return true;
        }

        /// <summary>
        /// Null because there is nothing to store; the factory accepts null back.
        /// </summary>
        public override string GetSettings()
        {
            return null;
        }

        public override bool Execute(IDevice device)
        {
            // Without a token the call is skipped and the press does nothing.
            var token = _tokenProvider.GetAuthorizationToken();

            if (string.IsNullOrWhiteSpace(token))
            {
                return false;
            }

            // Blocks until the clear request completes; exceptions arrive wrapped in an
            // AggregateException.
            Task.Run(() => _graphClient.ClearPresence(token)).Wait();

            // False is returned even when the request succeeds.
            return false;
        }

        public override bool ExecuteUnsaved(IDevice device)
        {
            return Execute(device);
        }

        /// <summary>
        /// Empty because there is no state to save or restore.
        /// </summary>
        public override void SaveSettings()
        {
        }

        public override void RestoreSaved()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (Disposed)
                return;

            if (disposing)
            {
                _settings.Dispose();
            }

            Disposed = true;
        }
    }
}
