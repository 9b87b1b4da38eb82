/*
 * Groups the two-button combinations into one provider. It carries a fixed identifier, a localized
 * name, an icon control and six triggers, one for each unordered pair of the four buttons.
 */
using System.Collections.Generic;
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using PelnoNor.WPF.devices.NorviNix.interaction.triggers;
using PelnoNor.WPF.devices.NorviNix.ui.icons;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.interaction.providers {
	public class NorviNixCombineInteractionProvider : IInteractionProvider {
		public NorviNixCombineInteractionProvider() {
			// Four buttons give 4×3/2 = 6 pairs, and each pair appears once. The pairs are ordered
			// by first button, top-left before top-right before bottom-left, so the list ends with
			// bottom-left plus bottom-right.
			Triggers = new List<ITrigger> {
				new NorviNixTopLeftTopRightTrigger(),
				new NorviNixTopLeftBottomLeftTrigger(),
				new NorviNixTopLeftBottomRightTrigger(),
				new NorviNixTopRightBottomLeftTrigger(),
				new NorviNixTopRightBottomRightTrigger(),
				new NorviNixBottomLeftBottomRightTrigger()
			};
		}

		public string UniqueString => "CLC0NZ7J700061C05O9X6SJ3N";
		public List<ITrigger> Triggers { get; }

		public LocalizableString Name { get; } =
			new LocalizableString(new LocExtension("NorviNix:devices.NorviNix.localization.NorviNixLoc:Buttons.CombinedName"));

		public System.Windows.Controls.UserControl Icon { get; } = new NorviNixCombineIcon();
	}
}
