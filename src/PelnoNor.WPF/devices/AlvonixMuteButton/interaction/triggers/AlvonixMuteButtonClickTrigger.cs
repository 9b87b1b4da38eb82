/*
 * Carries only a fixed identifier string and a localized name from the Triggers.ClickName resource
 * key; it holds no logic of its own.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.interaction.triggers
{
    public class AlvonixMuteButtonClickTrigger : ITrigger
    {
        public string UniqueString => "CLC0MNSZ700031C05W5VVH9YW";

        public LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:devices.AlvonixMuteButton.localization.AlvonixMuteButtonLoc:Triggers.ClickName"));
    }
}
