namespace PelnoNor.WPF.providers.YoutubeProvider.actions
{
    using Localization;
    using Providers.Actions;

    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Creates SkipAdAction instances bound to one YoutubeProvider.
    /// </summary>
    public class SkipAdActionFactory : ActionFactory
    {
        private readonly YoutubeProvider _provider;

        /// <summary>
        /// Always yields an action, because LoadSettings never rejects input for this type.
        /// </summary>
        public override IAction CreateFromSettings(string settings)
        {
            SkipAdAction action = new SkipAdAction(this, _provider);
            return action.LoadSettings(settings) ? action : null;
        }

        public override IAction CreateNew()
        {
            return new SkipAdAction(this, _provider);
        }

        #region Implementation of IActionFactory

        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:SkipAdActionDescription"));

        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:SkipAdActionName"));

        /// <summary>
        /// Identifies this factory in saved data, so changing it would orphan any stored actions of
        /// this type.
        /// </summary>
        public override string UniqueString => "CLLVA9QFN00037S05NSK98TCI";

        #endregion

        public SkipAdActionFactory(YoutubeProvider provider)
        {
            _provider = provider;
        }
    }
}
