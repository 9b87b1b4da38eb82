/*
 * Flips the mute state of one chosen microphone, or of all listed ones together, when the action
 * runs. As with the mute action, a MicrophoneActionSettings control serves as UI, saved store and
 * edit buffer. Execute and ExecuteUnsaved differ only in reading saved or in-progress values. The
 * work is delegated to the shared AudioDeviceManager, which decides the new state.
 */
using PelnoNor.Devices;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using System.Windows.Controls;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.AudioProvider.ui.settings;
using PelnoNor.WPF.providers.AudioProvider.ui.smallDisplays;
using PelnoNor.WPF.providers.AudioProvider.utils;

namespace PelnoNor.WPF.providers.AudioProvider.actions
{
    public class ToggleAction : Providers.Actions.Action
    {

        /// <summary>
        /// Shared by Settings, the small display and serialisation, so all three reflect one set of
        /// values.
        /// </summary>
        private readonly MicrophoneActionSettings _actionSettings = new MicrophoneActionSettings();

        public override UserControl Settings => _actionSettings;
        private readonly ToggleActionFactory _factory;
        private readonly AudioProvider _provider;

        public override IActionFactory Factory => _factory;

        public override IProvider Provider => _provider;

        public override LocalizableString Name { get; }

        public override LocalizableString Description { get; }

        public override ProviderIcon ProviderIcon { get; }

        public override UserControl SmallDisplay => _smallDisplay;

        private readonly MicrophoneActionSmallDisplay _smallDisplay;

        private readonly AudioDeviceManager _audioDeviceManager = AudioDeviceManager.Instance;

        public ToggleAction(ToggleActionFactory factory, AudioProvider provider)
        {
            _factory = factory;
            _provider = provider;

            // Bind name and description readonly to that of the factory
            Name = _factory.Name;
            Description = _factory.Description;
            // Copied per action; null when the provider has no icon.
            ProviderIcon = provider.Icon?.Copy();
            _smallDisplay = new MicrophoneActionSmallDisplay(_actionSettings);
        }

        public bool LoadSettings(string settings)
        {
            return _actionSettings.DeserializeSettings(settings);
        }

        public override string GetSettings()
        {
            return _actionSettings.SerializeSettings();
        }

        /// <summary>
        /// With AffectAll, the manager sets every device to one state by majority instead of
        /// flipping each separately. Otherwise only the device matching the saved id flips, based
        /// on its last known Muted value. The method returns true in all cases and ignores the
        /// device argument.
        /// </summary>
        public override bool Execute(IDevice device)
        {

            if (_actionSettings.SavedAffectAll)
            {
                _audioDeviceManager.ToggleMutedAll();
                return true;
            }

            _audioDeviceManager.ToggleMutedById(_actionSettings.SavedSelectedDeviceId);

            return true;
        }

        /// <summary>
        /// Same as Execute, but reads the values currently in the settings control, before Save.
        /// </summary>
        public override bool ExecuteUnsaved(IDevice device)
        {
            if (_actionSettings.AffectAll)
            {
                _audioDeviceManager.ToggleMutedAll();
                return true;
            }

            _audioDeviceManager.ToggleMutedById(_actionSettings.SelectedDeviceId);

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

        /// <summary>
        /// Only sets the disposed flag; device state stays with the shared manager.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            Disposed = true;
        }
    }
}
