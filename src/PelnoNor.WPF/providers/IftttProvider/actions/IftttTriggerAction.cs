using System.Threading.Tasks;
using System.Windows.Controls;
using PelnoNor.Devices;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.IftttProvider.ui.settings;
using PelnoNor.WPF.providers.IftttProvider.ui.smallDisplays;

namespace PelnoNor.WPF.providers.IftttProvider.actions
{
    /// <summary>
    /// Button action that fires the IFTTT trigger of the ID shown in its settings. The settings
    /// panel holds the sign-in, the ID and the client; the small display shows the ID.
    /// </summary>
    public class IftttTriggerAction : Providers.Actions.Action
    {
        private readonly IftttTriggerActionFactory _factory;
        private readonly IftttProvider _provider;
        private readonly IftttTriggerActionSettings _settings;
        private readonly IftttTriggerActionSmallDisplay _smallDisplay;

        public override UserControl Settings => _settings;

        public override IActionFactory Factory => _factory;

        public override IProvider Provider => _provider;

        public override Localization.LocalizableString Name { get; }
        public override Localization.LocalizableString Description { get; }
        public override ProviderIcon ProviderIcon { get; }

        public override UserControl SmallDisplay => _smallDisplay;

        public IftttTriggerAction(IftttTriggerActionFactory factory, IftttProvider provider)
        {
            _factory = factory;
            _provider = provider;

            Name = _factory.Name;
            Description = _factory.Description;
            ProviderIcon = provider.Icon?.Copy();

            _settings = new IftttTriggerActionSettings(this);
            _smallDisplay = new IftttTriggerActionSmallDisplay(_settings);
        }

        public bool LoadSettings(string settings)
        {
            // False when the text cannot be read; the factory then discards the action.
            return _settings.DeserializeSettings(settings);
        }

        public override string GetSettings()
        {
            return _settings.SerializeSettings();
        }

        public override bool Execute(IDevice device)
        {
            // Signed out or without an ID there is nothing to fire.
            if (!_settings.LoggedIn || _settings.IftttId == null)
            {
                return false;
            }

            // A token that can no longer be refreshed signs the panel out.
            if (!_settings.RefreshToken())
            {
                return false;
            }

            var id = _settings.IftttId;
            // Blocks until the relay answers, so Execute returns only after the call completes.
            var task = Task.Run(() => _settings.IftttClient.FireTrigger(id));
            task.Wait();

            return task.Result;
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

        protected override void Dispose(bool disposing)
        {
            if (Disposed)
                return;

            if (disposing)
            {
                _smallDisplay.Dispose();
            }

            Disposed = true;
        }
    }
}
