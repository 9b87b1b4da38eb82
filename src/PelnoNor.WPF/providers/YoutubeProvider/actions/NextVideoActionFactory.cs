namespace PelnoNor.WPF.providers.YoutubeProvider.actions
{
    using Localization;
    using Providers.Actions;

    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Creates NextVideoAction instances bound to one YoutubeProvider.
    /// </summary>
    public class NextVideoActionFactory : ActionFactory
    {
        private readonly YoutubeProvider _provider;

        #region Implementation of IActionFactory

        /// <summary>
        /// Never returns null in practice, because LoadSettings always succeeds for this action.
        /// </summary>
        public override IAction CreateFromSettings(string settings)
        {
            NextVideoAction action = new NextVideoAction(this, _provider);
            return action.LoadSettings(settings) ? action : null;
        }

        public override IAction CreateNew()
        {
            return new NextVideoAction(this, _provider);
        }

        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:NextVideoActionDescription"));

        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:NextVideoActionName"));

        /// <summary>
        /// Identifies this factory in saved data, so changing it would orphan any stored actions of
        /// this type.
        /// </summary>
        public override string UniqueString => "CLLV8H3ZD0001UW05H6UN32M6";

        #endregion

        public NextVideoActionFactory(YoutubeProvider provider)
        {
            _provider = provider;
        }
    }
}
