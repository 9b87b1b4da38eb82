/*
 * Names the combined top-right and bottom-left trigger, listed fourth by the combine provider. It
 * exposes only a fixed identifier and a localized name.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.interaction.triggers {
	public class NorviNixTopRightBottomLeftTrigger : ITrigger {
		public string UniqueString => "CLC0OFZWE000C1C05FSGK43TI";

		public LocalizableString Name { get; } =
			new LocalizableString(new LocExtension("NorviNix:devices.NorviNix.localization.NorviNixLoc:Triggers.Combined.TopRightBottomLeftName"));
	}
}
