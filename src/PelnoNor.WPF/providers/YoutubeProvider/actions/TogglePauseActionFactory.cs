namespace PelnoNor.WPF.providers.YoutubeProvider.actions
{
    using Localization;

    using Providers.Actions;

    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Creates TogglePauseAction instances bound to one YoutubeProvider.
    /// </summary>
    public class TogglePauseActionFactory : ActionFactory
    {
        private readonly YoutubeProvider _provider;

        #region Implementation of IActionFactory

        /// <summary>
        /// Always yields an action, because LoadSettings never rejects input for this type.
        /// </summary>
        public override IAction CreateFromSettings(string settings)
        {
            TogglePauseAction action = new TogglePauseAction(this, _provider);
            return action.LoadSettings(settings) ? action : null;
        }

        public override IAction CreateNew()
        {
            return new TogglePauseAction(this, _provider);
        }

        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:TogglePauseActionDescription"));

        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:TogglePauseActionName"));

        /// <summary>
        /// Identifies this factory in saved data, so changing it would orphan any stored actions of
        /// this type.
        /// </summary>
        public override string UniqueString => "CLLV85H6J0000UW05NBHIA026";

        #endregion

        public TogglePauseActionFactory(YoutubeProvider provider)
        {
            _provider = provider;
        }
    }
}
