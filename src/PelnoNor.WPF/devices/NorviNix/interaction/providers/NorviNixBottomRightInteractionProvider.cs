/*
 * Describes the bottom-right button as an interaction provider with a fixed identifier, a
 * localized name, an icon control and click, double-click and hold triggers.
 */
using System.Collections.Generic;
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using PelnoNor.WPF.devices.NorviNix.interaction.triggers;
using PelnoNor.WPF.devices.NorviNix.ui.icons;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.interaction.providers {
	public class NorviNixBottomRightInteractionProvider : IInteractionProvider {
		public NorviNixBottomRightInteractionProvider() {
			Triggers = new List<ITrigger> {
				new NorviNixClickTrigger(),
				new NorviNixDoubleClickTrigger(),
				new NorviNixHoldTrigger()
			};
		}

		public string UniqueString => "CLBWDEL8B00016W05MVPC1XQU";
		public List<ITrigger> Triggers { get; }

		public LocalizableString Name { get; } =
			new LocalizableString(new LocExtension("NorviNix:devices.NorviNix.localization.NorviNixLoc:Buttons.BottomRightName"));

		/// <summary>
		/// The icon control is created once per provider instance when the field initializer runs,
		/// before the constructor body fills Triggers.
		/// </summary>
		public System.Windows.Controls.UserControl Icon { get; } = new NorviNixBottomRightIcon();
	}
}
