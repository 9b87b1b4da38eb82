using System.Collections.Generic;
using System.Windows.Controls;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.FunctionalProvider.actions;
using PelnoNor.WPF.providers.FunctionalProvider.ui.icons;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.FunctionalProvider
{
    /// <summary>
    /// Provider for actions that shape an action list rather than act on anything outside it,
    /// such as waiting between two actions. Like the Windows provider it cannot be switched off.
    /// </summary>
    public class FunctionalProvider : Provider
    {
        public override bool CanDisable => false;

        /// <summary>
        /// Identifier used to match stored data to this provider; changing it detaches existing
        /// configurations.
        /// </summary>
        public override string UniqueString => "CLKFACZ1M0000LS05FNCTPRVD";

        public override IEnumerable<IActionFactory> ActionFactories { get; }

        public override UserControl Settings => null;

        public override LocalizableString Name { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.FunctionalProvider.localization.FunctionalProviderLoc:Name"));

        public override LocalizableString Description { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.FunctionalProvider.localization.FunctionalProviderLoc:LongDescription"));

        public override LocalizableString ShortDescription { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.FunctionalProvider.localization.FunctionalProviderLoc:ShortDescription"));

        public override ProviderIcon Icon { get; } = new FunctionalProviderIcon();

        public FunctionalProvider()
        {
            ActionFactories = new IActionFactory[]
            {
                new DelayActionFactory(this)
            };
        }

        /// <summary>
        /// Nothing is stored, so null is saved and every settings string is accepted.
        /// </summary>
        public override string GetSettings()
        {
            return null;
        }

        public override bool LoadSettings(string settings)
        {
            return true;
        }
    }
}
