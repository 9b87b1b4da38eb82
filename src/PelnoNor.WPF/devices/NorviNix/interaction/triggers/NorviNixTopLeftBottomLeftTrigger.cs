/*
 * Names the combined top-left and bottom-left trigger, listed second by the combine provider. It
 * holds only an identifier and a localized name.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.interaction.triggers {
	public class NorviNixTopLeftBottomLeftTrigger : ITrigger {
		public string UniqueString => "CLC0OENSB00091C05XW1RSBXN";

		public LocalizableString Name { get; } =
			new LocalizableString(new LocExtension("NorviNix:devices.NorviNix.localization.NorviNixLoc:Triggers.Combined.TopLeftBottomLeftName"));
	}
}
