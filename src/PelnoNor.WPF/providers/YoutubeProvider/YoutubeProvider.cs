namespace PelnoNor.WPF.providers.YoutubeProvider
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    using actions;
    using ui.icons;

    using Localization;

    using Providers;
    using Providers.Actions;
    using Providers.UI;

    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Provider for the video player actions, sent as keystrokes to the focused window. It keeps
    /// no settings of its own.
    /// </summary>
    public class YoutubeProvider : Provider
    {
        public YoutubeProvider()
        {
            // The same order as the music player's actions: pause, previous, next, rewind, then
            // the one action of this provider only.
            ActionFactories = new IActionFactory[]
            {
                new TogglePauseActionFactory(this),
                new PreviousVideoActionFactory(this),
                new NextVideoActionFactory(this),
                new RewindActionFactory(this),
                new SkipAdActionFactory(this)
            };
        }

        #region Implementation of IProvider

        public override bool CanDisable => true;

        public override IEnumerable<IActionFactory> ActionFactories { get; }

        public override string GetSettings()
        {
            // Null means there is nothing to persist, and LoadSettings accepts it back.
            return null;
        }

        public override ProviderIcon Icon { get; } = new YoutubeProviderIcon();

        public override bool LoadSettings(string settings)
        {
            return true;
        }

        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:LongDescription"));

        public override LocalizableString ShortDescription { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:ShortDescription"));

        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.YoutubeProvider.localization.YoutubeProviderLoc:Name"));

        public override UserControl Settings => null;

        /// <summary>
        /// Identifies this provider in saved data, so changing it would orphan stored
        /// configuration.
        /// </summary>
        public override string UniqueString => "CLLV84QKM0000UW05YTPRV0DR";

        #endregion
    }
}
