namespace PelnoNor.WPF.providers.YoutubeProvider.actions
{
    using Localization;
    using Providers.Actions;

    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Creates RewindAction instances bound to one YoutubeProvider.
    /// </summary>
    public class RewindActionFactory : ActionFactory
    {
        private readonly YoutubeProvider _provider;

        /// <summary>
        /// Always yields an action, because LoadSettings never rejects input for this type.
        /// </summary>
        public override IAction CreateFromSettings(string settings)
        {
            RewindAction action = new RewindAction(this, _provider);
            return action.LoadSettings(settings) ? action : null;
        }

        public override IAction CreateNew()
        {
            return new RewindAction(this, _provider);
        }

        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:RewindActionDescription"));

        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:RewindActionName"));

        /// <summary>
        /// Identifies this factory in saved data, so changing it would orphan any stored actions of
        /// this type.
        /// </summary>
        public override string UniqueString => "CLLV9RRRN00017S05B4PV40V3";

        public RewindActionFactory(YoutubeProvider provider)
        {
            _provider = provider;
        }
    }
}
