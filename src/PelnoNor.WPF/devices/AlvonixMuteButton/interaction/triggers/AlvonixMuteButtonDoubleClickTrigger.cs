/*
 * Carries only a fixed identifier string and a localized name from the Triggers.DoubleClickName
 * resource key; it holds no logic of its own.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.interaction.triggers
{
    public class AlvonixMuteButtonDoubleClickTrigger : ITrigger
    {
        public string UniqueString => "CLC0MOGWS00041C05Y3PF35LD";

        public LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:devices.AlvonixMuteButton.localization.AlvonixMuteButtonLoc:Triggers.DoubleClickName"));
    }
}
