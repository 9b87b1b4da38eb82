/*
 * Names the combined top-left and top-right trigger, which the combine provider lists first. It
 * holds only an identifier and a localized name.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.interaction.triggers {
	public class NorviNixTopLeftTopRightTrigger : ITrigger {
		public string UniqueString => "CLC0OFF55000B1C05S0DMNP6Z";

		public LocalizableString Name { get; } =
			new LocalizableString(new LocExtension("NorviNix:devices.NorviNix.localization.NorviNixLoc:Triggers.Combined.TopLeftTopRightName"));
	}
}
