namespace PelnoNor.WPF.providers.YoutubeProvider.actions
{
    using Localization;

    using Providers.Actions;

    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Creates PreviousVideoAction instances bound to one YoutubeProvider.
    /// </summary>
    public class PreviousVideoActionFactory : ActionFactory
    {
        private readonly YoutubeProvider _provider;

        #region Implementation of IActionFactory

        /// <summary>
        /// Always yields an action, because LoadSettings never rejects input for this type.
        /// </summary>
        public override IAction CreateFromSettings(string settings)
        {
            PreviousVideoAction action = new PreviousVideoAction(this, _provider);
            return action.LoadSettings(settings) ? action : null;
        }

        public override IAction CreateNew()
        {
            return new PreviousVideoAction(this, _provider);
        }

        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:PreviousVideoActionDescription"));

        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:PreviousVideoActionName"));

        /// <summary>
        /// Identifies this factory in saved data, so changing it would orphan any stored actions of
        /// this type.
        /// </summary>
        public override string UniqueString => "CLLV9E76800007S05Q4YMELCP";

        #endregion

        public PreviousVideoActionFactory(YoutubeProvider provider)
        {
            _provider = provider;
        }
    }
}
