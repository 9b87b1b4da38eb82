/*
 * Carries only a fixed identifier string and a localized name from the Triggers.HoldName resource
 * key; it holds no logic of its own.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.interaction.triggers
{
    public class AlvonixMuteButtonHoldTrigger : ITrigger
    {
        public string UniqueString => "CLC0MOVMG00051C05C0I0GK67";

        public LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:devices.AlvonixMuteButton.localization.AlvonixMuteButtonLoc:Triggers.HoldName"));
    }
}
