/*
 * Defines the click trigger as data only, a fixed identifier and a localized name. Each
 * single-button provider creates its own instance.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.interaction.triggers {
	public class NorviNixClickTrigger : ITrigger {
		public string UniqueString => "CLC0L7MBK00001C05NUQB2VK7";

		public LocalizableString Name { get; } =
			new LocalizableString(new LocExtension("NorviNix:devices.NorviNix.localization.NorviNixLoc:Triggers.ClickName"));
	}
}
