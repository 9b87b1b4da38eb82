namespace PelnoNor.WPF.providers.WindowsProvider.actions
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Windows.Controls;

    using Devices;

    using Localization;

    using Providers;
    using Providers.Actions;
    using Providers.UI;

    using ui.settings;
    using ui.smallDisplays;

    using utils;

    /// <summary>
    /// Sends a stored key combination through SendInput. The saved settings are used for normal
    /// runs, while ExecuteUnsaved uses the edits still pending in the settings control.
    /// </summary>
    public class KeyPressAction : Action
    {
        /// <summary>
        /// Returns false when the settings control cannot parse the string, and the factory then
        /// drops this action.
        /// </summary>
        public bool LoadSettings(string settings)
        {
            return _keyPressActionSettings.DeserializeSettings(settings);
        }

        private readonly KeyPressActionFactory _factory;
        private readonly WindowsProvider _provider;
        private readonly KeyPressActionSettings _keyPressActionSettings = new KeyPressActionSettings();
        private readonly KeyPressActionSmallDisplay _smallDisplay;

        #region Implementation of IAction

        public override bool Execute(IDevice device)
        {
            // The modifiers are copied into a new list so that adding the main key and reversing
            // the order below leave the stored settings untouched.
            List<int> modifierVirtualKeyCodes = new List<int>(_keyPressActionSettings.SavedModifierVirtualKeyCodes);

            // With no main key set, only the modifiers are pressed and released.
            if (_keyPressActionSettings.SavedKeyVirtualKeyCode != null)
                modifierVirtualKeyCodes.Add((int) _keyPressActionSettings.SavedKeyVirtualKeyCode);

            // Each key needs two events, one press and one release. For example, Ctrl+Shift+S
            // needs 6 inputs.
            NativeMethods.Input[] inputs = new NativeMethods.Input[(modifierVirtualKeyCodes.Count) * 2];

            uint nInputs = 0;
            foreach (int modifierVirtualKeyCode in modifierVirtualKeyCodes)
                inputs[nInputs++] = NativeMethods.BuildKeyboardInput((ushort) modifierVirtualKeyCode, NativeMethods.KeyboardFlags.None);

            // Keys are released in reverse order of pressing, so the modifiers stay held until the
            // main key is up. For example: down Ctrl, down Shift, down S, then up S, up Shift, up
            // Ctrl.
            modifierVirtualKeyCodes.Reverse();
            foreach (int modifierVirtualKeyCode in modifierVirtualKeyCodes)
                inputs[nInputs++] = NativeMethods.BuildKeyboardInput((ushort) modifierVirtualKeyCode, NativeMethods.KeyboardFlags.KeyUp);

            // If the combination is empty, zero inputs are sent. Whatever SendInput returns is
            // ignored, and the method still reports success.
            NativeMethods.SendInput(nInputs, inputs, Marshal.SizeOf(typeof(NativeMethods.Input)));
            return true;
        }

        /// <summary>
        /// Same sequence as Execute, but built from the pending, unsaved values so the user can try
        /// a combination before saving it.
        /// </summary>
        public override bool ExecuteUnsaved(IDevice device)
        {
            List<int> modifierVirtualKeyCodes = new List<int>(_keyPressActionSettings.ModifierVirtualKeyCodes);

            if (_keyPressActionSettings.KeyVirtualKeyCode != null)
                modifierVirtualKeyCodes.Add((int) _keyPressActionSettings.KeyVirtualKeyCode);

            NativeMethods.Input[] inputs = new NativeMethods.Input[(modifierVirtualKeyCodes.Count)*2];

            uint nInputs = 0;
            foreach (int modifierVirtualKeyCode in modifierVirtualKeyCodes)
                inputs[nInputs++] = NativeMethods.BuildKeyboardInput((ushort)modifierVirtualKeyCode, NativeMethods.KeyboardFlags.None);

            modifierVirtualKeyCodes.Reverse();
            foreach (int modifierVirtualKeyCode in modifierVirtualKeyCodes)
                inputs[nInputs++] = NativeMethods.BuildKeyboardInput((ushort) modifierVirtualKeyCode, NativeMethods.KeyboardFlags.KeyUp);

            NativeMethods.SendInput(nInputs, inputs, Marshal.SizeOf(typeof(NativeMethods.Input)));
            return true;
        }

        public override string GetSettings()
        {
            return _keyPressActionSettings.SerializeSettings();
        }

        protected override void Dispose(bool disposing)
        {
            // Guards against a second dispose call disposing the small display again.
            if (Disposed)
                return;

            // The small display is only disposed on an explicit dispose, not from a finalizer.
            if (disposing)
                _smallDisplay.Dispose();

            Disposed = true;
        }

        public override LocalizableString Description { get; }

        public override IActionFactory Factory => _factory;

        public override bool HasSmallDisplay => true;

        public override LocalizableString Name { get; }

        public override ProviderIcon ProviderIcon { get; }

        public override IProvider Provider => _provider;

        /// <summary>
        /// The same control instance holds both the saved and the pending values, and is also what
        /// serializes them.
        /// </summary>
        public override UserControl Settings => _keyPressActionSettings;

        public override UserControl SmallDisplay => _smallDisplay;

        /// <summary>
        /// Discards pending edits and brings back the last saved values.
        /// </summary>
        public override void RestoreSaved()
        {
            _keyPressActionSettings.Restore();
        }

        public override void SaveSettings()
        {
            _keyPressActionSettings.Save();
        }

        #endregion

        public KeyPressAction(KeyPressActionFactory factory, WindowsProvider provider)
        {
            _factory = factory;
            _provider = provider;
            Name = _factory.Name;
            Description = _factory.Description;
            ProviderIcon = provider.Icon?.Copy();

            // The small display is given the same settings object, so it reflects edits made in
            // the settings control.
            _smallDisplay = new KeyPressActionSmallDisplay(_keyPressActionSettings);
        }
    }
}
