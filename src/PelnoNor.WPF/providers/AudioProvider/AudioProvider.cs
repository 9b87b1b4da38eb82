/*
 * Registers a provider, which can be disabled, whose actions mute, unmute or toggle microphones
 * through the shared AudioDeviceManager. The provider keeps no settings of its own. It exposes
 * three action factories, each handed this provider so the actions they build can report it as
 * their owner. Its name, descriptions and icon come from localized resource keys.
 */
using System.Collections.Generic;
using PelnoNor.WPF.providers.AudioProvider.actions;
using PelnoNor.WPF.providers.AudioProvider.ui.icons;
using System.Windows.Controls;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using WPFLocalizeExtension.Extensions;
using PelnoNor.WPF.providers.AudioProvider.utils;

namespace PelnoNor.WPF.providers.AudioProvider
{

    public class AudioProvider : Provider
    {
        public override bool CanDisable => true;
        public override string UniqueString => "CLWTJESN40000W889ONVD4X6O";
        public override IEnumerable<IActionFactory> ActionFactories { get; }
        public override UserControl? Settings => null;
        public override LocalizableString Name { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AudioProvider.localization.AudioProviderLoc:Name"));

        public override LocalizableString Description { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AudioProvider.localization.AudioProviderLoc:LongDescription"));

        public override LocalizableString ShortDescription { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AudioProvider.localization.AudioProviderLoc:ShortDescription"));

        public override ProviderIcon Icon { get; } = new AudioProviderIcon();

        /// <summary>
        /// Reading Instance forces the lazy singleton to be built now. Its device list and captured
        /// dispatcher therefore belong to the thread constructing the provider, not to whichever
        /// thread first runs an action.
        /// </summary>
        public AudioProvider()
        {
            // Use this instance for the Microsoft COM instance
            var _ = AudioDeviceManager.Instance;

            ActionFactories = new IActionFactory[]
            {
                new MuteActionFactory(this),
                new UnmuteActionFactory(this),
                new ToggleActionFactory(this)
            };
        }

        /// <summary>
        /// Returns null, and LoadSettings accepts any input, because the provider has nothing to
        /// store; this matches Settings being null.
        /// </summary>
        public override string GetSettings()
        {
            return null;
        }

        public override bool LoadSettings(string settings)
        {
            return true;
        }
    }
}
