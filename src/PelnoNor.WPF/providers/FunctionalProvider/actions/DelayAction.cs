using System.Threading;
using System.Windows.Controls;
using PelnoNor.Devices;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.FunctionalProvider.ui.settings;
using PelnoNor.WPF.providers.FunctionalProvider.ui.smallDisplays;

namespace PelnoNor.WPF.providers.FunctionalProvider.actions
{
    /// <summary>
    /// Waits the set number of milliseconds. The actions of a trigger run one after another on
    /// one thread, so the wait holds back the actions after it.
    /// </summary>
    public class DelayAction : Action
    {
        private readonly DelayActionFactory _factory;
        private readonly FunctionalProvider _provider;
        private readonly DelayActionSettings _settings = new DelayActionSettings();
        private readonly DelayActionSmallDisplay _smallDisplay;

        public override UserControl Settings => _settings;

        public override IActionFactory Factory => _factory;

        public override IProvider Provider => _provider;

        public override LocalizableString Name { get; }

        public override LocalizableString Description { get; }

        public override ProviderIcon ProviderIcon { get; }

        public override UserControl SmallDisplay => _smallDisplay;

        public DelayAction(DelayActionFactory factory, FunctionalProvider provider)
        {
            _factory = factory;
            _provider = provider;
            Name = _factory.Name;
            Description = _factory.Description;
            ProviderIcon = provider.Icon?.Copy();

            // The small display shares the settings control, so it follows each save.
            _smallDisplay = new DelayActionSmallDisplay(_settings);
        }

        public bool LoadSettings(string settings)
        {
            return _settings.DeserializeSettings(settings);
        }

        public override string GetSettings()
        {
            return _settings.SerializeSettings();
        }

        public override bool Execute(IDevice device)
        {
            Thread.Sleep(_settings.SavedMilliseconds);
            return true;
        }

        /// <summary>
        /// Waits for the text still being edited, read as Save reads it.
        /// </summary>
        public override bool ExecuteUnsaved(IDevice device)
        {
            Thread.Sleep(_settings.PendingMilliseconds);
            return true;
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
            {
                return;
            }

            if (disposing)
            {
                _smallDisplay.Dispose();
            }

            Disposed = true;
        }
    }
}
