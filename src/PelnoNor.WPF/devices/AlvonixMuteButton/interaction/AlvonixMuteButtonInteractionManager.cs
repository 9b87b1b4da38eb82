/*
 * Describes an interaction manager with a fixed identifier string, a localized name looked up by
 * resource key, and one interaction provider, AlvonixMuteButtonEntireInteractionProvider.
 */
using PelnoNor.WPF.devices.AlvonixMuteButton.interaction.providers;
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using System.Collections.Generic;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.interaction
{
    public class AlvonixMuteButtonInteractionManager : InteractionManager
    {
        public override string UniqueString => "CLBV026F71G6RRG057007UK9K";

        public override List<IInteractionProvider> Providers { get; }

        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:devices.AlvonixMuteButton.localization.AlvonixMuteButtonLoc:InteractionManagerName"));

        public AlvonixMuteButtonInteractionManager()
        {
            // The list is created in the constructor, so each manager instance owns its own
            // provider list.
            Providers = new List<IInteractionProvider>
            {
                new AlvonixMuteButtonEntireInteractionProvider(),
            };
        }
    }
}
