using System.Collections.Generic;
using PelnoNor.Devices.Interaction;
using PelnoNor.WPF.devices.AlvonixMuteButton.interaction.triggers;
using PelnoNor.WPF.devices.NorviNix.interaction.triggers;

namespace NorviNix.Tests
{
    /// <summary>
    /// Every trigger of both devices. The trigger classes touch no WPF type; the interaction
    /// providers that list them do (their icons), so they are named here.
    /// </summary>
    internal static class DeviceTriggers
    {
        public static List<ITrigger> All()
        {
            return new List<ITrigger>
            {
                new NorviNixClickTrigger(),
                new NorviNixDoubleClickTrigger(),
                new NorviNixHoldTrigger(),
                new NorviNixTopLeftTopRightTrigger(),
                new NorviNixTopLeftBottomLeftTrigger(),
                new NorviNixTopLeftBottomRightTrigger(),
                new NorviNixTopRightBottomLeftTrigger(),
                new NorviNixTopRightBottomRightTrigger(),
                new NorviNixBottomLeftBottomRightTrigger(),
                new AlvonixMuteButtonPressTrigger(),
                new AlvonixMuteButtonReleaseTrigger(),
                new AlvonixMuteButtonClickTrigger(),
                new AlvonixMuteButtonDoubleClickTrigger(),
                new AlvonixMuteButtonHoldTrigger()
            };
        }
    }
}
