using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.SpotifyProvider.actions;
using PelnoNor.WPF.providers.SpotifyProvider.ui.icons;
using System.Collections.Generic;
using System.Windows.Controls;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.SpotifyProvider
{
    /// <summary>
    /// Provider for media-control actions sent to the music player as keystrokes. It can be
    /// disabled and has no settings page or stored options.
    /// </summary>
    public class SpotifyProvider : Provider
    {
        public override bool CanDisable => true;

        /// <summary>
        /// Identifier used to match stored data to this provider; changing it detaches existing
        /// configurations.
        /// </summary>
        public override string UniqueString => "CLLV5TZ4V0001HC05PXQMUFH6";

        public override IEnumerable<IActionFactory> ActionFactories { get; }

        public override UserControl Settings => null;

        /// <summary>
        /// Localization keys are composed from nameof parts, so a renamed resource entry fails at
        /// compile time.
        /// </summary>
        public override Localization.LocalizableString Name { get; } = new LocalizableString(
            new LocExtension("NorviNix:" + nameof(providers) + "." + nameof(SpotifyProvider) + ".localization." + nameof(localization.SpotifyProviderLoc) + ":" + nameof(localization.SpotifyProviderLoc.Name)));
        public override Localization.LocalizableString Description { get; } = new LocalizableString(
            new LocExtension("NorviNix:" + nameof(providers) + "." + nameof(SpotifyProvider) + ".localization." + nameof(localization.SpotifyProviderLoc) + ":" + nameof(localization.SpotifyProviderLoc.LongDescription)));
        public override LocalizableString ShortDescription { get; } = new LocalizableString(
            new LocExtension("NorviNix:" + nameof(providers) + "." + nameof(SpotifyProvider) + ".localization." + nameof(localization.SpotifyProviderLoc) + ":" + nameof(localization.SpotifyProviderLoc.ShortDescription)));
        public override ProviderIcon Icon { get; } = new SpotifyProviderIcon();

        public SpotifyProvider()
        {
            // Fixed set of factories created once, each holding this provider so its actions can
            // reach it.
            ActionFactories = new IActionFactory[]
            {
                new TogglePauseActionFactory(this),
                new PreviousTrackActionFactory(this),
                new NextTrackActionFactory(this),
                new RewindActionFactory(this),
                new ForwardActionFactory(this)
            };
        }

        public override string GetSettings()
        {
            return null;
        }

        /// <summary>
        /// Nothing is stored, so every settings string is accepted.
        /// </summary>
        public override bool LoadSettings(string settings)
        {
            return true;
        }
    }
}
