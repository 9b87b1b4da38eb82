/*
 * Carries only a fixed identifier string and a localized name from the Triggers.ReleaseName
 * resource key; it holds no logic of its own.
 */
using PelnoNor.Localization;
using PelnoNor.Devices.Interaction;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.interaction.triggers
{
    public class AlvonixMuteButtonReleaseTrigger : ITrigger
    {
        public string UniqueString => "CLWTWY5VE0005W8891BBU9D9I";

        public LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:devices.AlvonixMuteButton.localization.AlvonixMuteButtonLoc:Triggers.ReleaseName"));
    }
}
