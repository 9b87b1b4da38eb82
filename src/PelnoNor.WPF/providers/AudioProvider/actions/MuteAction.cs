/*
 * Mutes one chosen microphone, or every listed one, when the action runs. Each instance owns a
 * MicrophoneActionSettings control that is both its settings UI and the store for its values.
 * Execute reads the saved values, while ExecuteUnsaved reads the ones still being edited;
 * SaveSettings and RestoreSaved move values between the two. Both paths end in
 * AudioDeviceManager.Instance, whose device list is shared with every other audio action.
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
    public class MuteAction : Providers.Actions.Action
    {

        /// <summary>
        /// One instance feeds Settings, the small display and serialisation, so all three work on
        /// the same values.
        /// </summary>
        private readonly MicrophoneActionSettings _actionSettings = new MicrophoneActionSettings();

        public override UserControl Settings => _actionSettings;
        private readonly MuteActionFactory _factory;
        private readonly AudioProvider _provider;

        public override IActionFactory Factory => _factory;

        public override IProvider Provider => _provider;

        public override LocalizableString Name { get; }

        public override LocalizableString Description { get; }

        public override ProviderIcon ProviderIcon { get; }

        public override UserControl SmallDisplay => _smallDisplay;

        private readonly MicrophoneActionSmallDisplay _smallDisplay;

        private readonly AudioDeviceManager _audioDeviceManager = AudioDeviceManager.Instance;

        public MuteAction(MuteActionFactory factory, AudioProvider provider)
        {
            _factory = factory;
            _provider = provider;

            // Bind name and description readonly to that of the factory
            Name = _factory.Name;
            Description = _factory.Description;
            // Each action gets its own copy of the provider icon; if the provider has no icon,
            // this stays null.
            ProviderIcon = provider.Icon?.Copy();
            _smallDisplay = new MicrophoneActionSmallDisplay(_actionSettings);
        }

        /// <summary>
        /// Not an override: MuteActionFactory.CreateFromSettings calls it and drops the action when
        /// it returns false.
        /// </summary>
        public bool LoadSettings(string settings)
        {
            return _actionSettings.DeserializeSettings(settings);
        }

        public override string GetSettings()
        {
            return _actionSettings.SerializeSettings();
        }

        /// <summary>
        /// The device argument is unused. The method returns true in every case, even when no
        /// listed device matches the saved id, because SetMutedById then does nothing.
        /// </summary>
        public override bool Execute(IDevice device)
        {

            if (_actionSettings.SavedAffectAll)
            {
                _audioDeviceManager.SetMutedAll(true);
                return true;
            }

            _audioDeviceManager.SetMutedById(true, _actionSettings.SavedSelectedDeviceId);

            return true;
        }

        /// <summary>
        /// Same outcome as Execute, but it reads AffectAll and SelectedDeviceId as currently set in
        /// the control, before Save.
        /// </summary>
        public override bool ExecuteUnsaved(IDevice device)
        {
            if (_actionSettings.AffectAll)
            {
                _audioDeviceManager.SetMutedAll(true);
                return true;
            }

            _audioDeviceManager.SetMutedById(true, _actionSettings.SelectedDeviceId);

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
        /// Only marks the action disposed. The devices it touched belong to the shared manager and
        /// are not released here.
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
