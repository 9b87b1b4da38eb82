using System.Collections.Generic;
using System.Windows.Controls;
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using PelnoNor.WPF.devices.AlvonixMuteButton.interaction.triggers;
using PelnoNor.WPF.devices.AlvonixMuteButton.ui.icons;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.interaction.providers
{
    /// <summary>
    /// Input source for the whole mute button, offering press, release, click, double-click and
    /// hold.
    /// </summary>
    public class AlvonixMuteButtonEntireInteractionProvider : IInteractionProvider
    {
        public AlvonixMuteButtonEntireInteractionProvider()
        {
            Triggers = new List<ITrigger>
            {
                new AlvonixMuteButtonPressTrigger(),
                new AlvonixMuteButtonReleaseTrigger(),
                new AlvonixMuteButtonClickTrigger(),
                new AlvonixMuteButtonDoubleClickTrigger(),
                new AlvonixMuteButtonHoldTrigger()
            };
        }

        /// <summary>
        /// Fixed provider identifier; keep it unchanged.
        /// </summary>
        public string UniqueString => "CLBWE2K7Q00076W05GD3MVA1T";

        public List<ITrigger> Triggers { get; }

        public LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:devices.AlvonixMuteButton.localization.AlvonixMuteButtonLoc:Buttons.EntireName"));

        public UserControl Icon { get; } = new AlvonixMuteButtonEntireIcon();
    }
}
