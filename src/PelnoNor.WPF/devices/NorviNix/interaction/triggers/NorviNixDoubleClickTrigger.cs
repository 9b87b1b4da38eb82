/*
 * Describes the double-click trigger with just an identifier and a localized name. Every
 * single-button provider constructs its own instance of it.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.interaction.triggers {
	public class NorviNixDoubleClickTrigger : ITrigger {
		public string UniqueString => "CLC0L8PTI00011C05I8AL21Q3";

		public LocalizableString Name { get; } =
			new LocalizableString(new LocExtension("NorviNix:devices.NorviNix.localization.NorviNixLoc:Triggers.DoubleClickName"));
	}
}
