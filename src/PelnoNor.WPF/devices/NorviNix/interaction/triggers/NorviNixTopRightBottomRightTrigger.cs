/*
 * Names the combined top-right and bottom-right trigger, listed fifth by the combine provider. It
 * exposes only a fixed identifier and a localized name.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.interaction.triggers {
	public class NorviNixTopRightBottomRightTrigger : ITrigger {
		public string UniqueString => "CLC0OGHRA000D1C05RKIWY1F4";

		public LocalizableString Name { get; } =
			new LocalizableString(new LocExtension("NorviNix:devices.NorviNix.localization.NorviNixLoc:Triggers.Combined.TopRightBottomRightName"));
	}
}
