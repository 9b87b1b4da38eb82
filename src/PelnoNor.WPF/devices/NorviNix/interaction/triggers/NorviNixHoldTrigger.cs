/*
 * Defines the hold trigger as data only, a fixed identifier and a localized name. Each
 * single-button provider lists it third.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.interaction.triggers {
	public class NorviNixHoldTrigger : ITrigger {
		public string UniqueString => "CLC0L9N5200021C05EVUX1N8B";

		public LocalizableString Name { get; } =
			new LocalizableString(new LocExtension("NorviNix:devices.NorviNix.localization.NorviNixLoc:Triggers.HoldName"));
	}
}
