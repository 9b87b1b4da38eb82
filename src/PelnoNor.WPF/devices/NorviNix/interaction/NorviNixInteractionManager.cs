/*
 * Registers this device's interaction providers with the shared InteractionManager base: four
 * single-button providers and one for two-button combinations. Each provider brings its own
 * triggers, and the manager adds a fixed identifier and a localized display name.
 */
using System.Collections.Generic;
using PelnoNor.Devices;
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using PelnoNor.WPF.devices.NorviNix.interaction.providers;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.devices.NorviNix.interaction {
	public class NorviNixInteractionManager : InteractionManager {
		public NorviNixInteractionManager() {
			// The list is built once per manager and keeps this order: top-left, top-right,
			// bottom-left, bottom-right, then combinations. The getter-only property cannot be
			// reassigned after the constructor.
			Providers = new List<IInteractionProvider> {
				new NorviNixTopLeftInteractionProvider(),
				new NorviNixTopRightInteractionProvider(),
				new NorviNixBottomLeftInteractionProvider(),
				new NorviNixBottomRightInteractionProvider(),
				new NorviNixCombineInteractionProvider()
			};
		}

		public override string UniqueString => "CLBUZLQ5Z1G6PRG05ZRD5JGS5";
		public override List<IInteractionProvider> Providers { get; }

		public override LocalizableString Name { get; } =
			new LocalizableString(new LocExtension("NorviNix:devices.NorviNix.localization.NorviNixLoc:InteractionManagerName"));
	}
}
