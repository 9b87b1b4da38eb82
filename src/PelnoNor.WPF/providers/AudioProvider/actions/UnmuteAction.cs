/*
 * Unmutes audio devices through the shared AudioDeviceManager, either every device or the one
 * whose id is chosen in its MicrophoneActionSettings control. The settings control keeps two
 * states: the values being edited and the values last saved. Execute acts on the saved values and
 * ExecuteUnsaved on the edited ones; SaveSettings commits the edits and RestoreSaved discards
 * them. Settings are persisted as a string through GetSettings and read back by LoadSettings when
 * the factory rebuilds the action.
 */
using System.Windows.Controls;
using PelnoNor.Devices;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.AudioProvider.ui.settings;
using PelnoNor.WPF.providers.AudioProvider.ui.smallDisplays;
using PelnoNor.WPF.providers.AudioProvider.utils;

namespace PelnoNor.WPF.providers.AudioProvider.actions
{
    public class UnmuteAction : Action
    {
        public override UserControl Settings => _actionSettings;
        public override IActionFactory Factory => _factory;
        public override IProvider Provider => _provider;
        public override LocalizableString Name { get; }
        public override LocalizableString Description { get; }
        public override ProviderIcon ProviderIcon { get; }

        public override UserControl SmallDisplay => _smallDisplay;

        private readonly UnmuteActionFactory _factory;
        private readonly AudioProvider _provider;
        private readonly AudioDeviceManager _audioDeviceManager = AudioDeviceManager.Instance;

        /// <summary>
        /// This one settings control holds both the edited and the saved values, and it is shared
        /// with the small display built from it in the constructor.
        /// </summary>
        private readonly MicrophoneActionSettings _actionSettings = new MicrophoneActionSettings();
        private readonly MicrophoneActionSmallDisplay _smallDisplay;

        public UnmuteAction(UnmuteActionFactory factory, AudioProvider provider)
        {
            _factory = factory;
            _provider = provider;
            Name = _factory.Name;
            Description = _factory.Description;
            ProviderIcon = provider.Icon?.Copy();

            _smallDisplay = new MicrophoneActionSmallDisplay(_actionSettings);
        }

        public bool LoadSettings(string settings)
        {
            // Returns false when the string cannot be deserialized, which UnmuteActionFactory uses
            // to reject the settings.
            return _actionSettings.DeserializeSettings(settings);
        }

        public override string GetSettings()
        {
            return _actionSettings.SerializeSettings();
        }

        public override bool Execute(IDevice device)
        {
            // Affect-all takes precedence over the selected device id, and either branch returns
            // true whatever the device manager does.
            if (_actionSettings.SavedAffectAll)
            {
                _audioDeviceManager.SetMutedAll(false);
                return true;
            }

            _audioDeviceManager.SetMutedById(false, _actionSettings.SavedSelectedDeviceId);
            return true;
        }

        public override bool ExecuteUnsaved(IDevice device)
        {
            // Same logic as Execute, but it reads the not-yet-saved values, so the current edits
            // can be tried out.
            if (_actionSettings.AffectAll)
            {
                _audioDeviceManager.SetMutedAll(false);
                return true;
            }

            _audioDeviceManager.SetMutedById(false, _actionSettings.SelectedDeviceId);
            return true;
        }

        public override void SaveSettings()
        {
            _actionSettings.Save();
        }

        public override void RestoreSaved()
        {
            _actionSettings.Restore();
        }

        protected override void Dispose(bool disposing)
        {
            // Only sets the Disposed flag, and only once; nothing else is released here.
            if (Disposed)
            {
                return;
            }

            Disposed = true;
        }
    }
}
