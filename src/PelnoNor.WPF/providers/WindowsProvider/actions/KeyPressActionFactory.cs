namespace PelnoNor.WPF.providers.WindowsProvider.actions
{
    using Localization;

    using Providers.Actions;

    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Creates KeyPressAction instances bound to one WindowsProvider.
    /// </summary>
    public class KeyPressActionFactory : ActionFactory
    {
        private readonly WindowsProvider _provider;

        #region Implementation of IActionFactory

        public override IAction CreateFromSettings(string settings)
        {
            // Unlike the video-player factories, a null settings string is rejected here, because
            // this action cannot exist without a stored combination.
            if(settings == null)
                return null;

            KeyPressAction action = new KeyPressAction(this, _provider);
            // Returns null when the stored settings fail to deserialize, so the broken entry is
            // skipped.
            return action.LoadSettings(settings) ? action : null;
        }

        public override IAction CreateNew()
        {
            return new KeyPressAction(this, _provider);
        }

        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.WindowsProvider.localization.WindowsProviderLoc:KeyPressActionDescription"));

        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.WindowsProvider.localization.WindowsProviderLoc:KeyPressActionName"));

        /// <summary>
        /// Identifies this factory in saved data, so changing it would orphan any stored actions of
        /// this type.
        /// </summary>
        public override string UniqueString => "CLIR5XH9Q00004O05SDAP1DBR";

        #endregion

        public KeyPressActionFactory(WindowsProvider provider)
        {
            _provider = provider;
        }
    }
}
