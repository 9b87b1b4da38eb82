using System.Collections.Generic;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.IftttProvider.actions;
using PelnoNor.WPF.providers.IftttProvider.ui.icons;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.IftttProvider
{
    /// <summary>
    /// Provider that fires IFTTT triggers through the relay. Sign-in state lives in each action's
    /// settings, not here.
    /// </summary>
    public class IftttProvider : Provider
    {
        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.IftttProvider.localization.IftttProviderLoc:Name"));
        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.IftttProvider.localization.IftttProviderLoc:LongDescription"));
        public override LocalizableString ShortDescription { get; } = new LocalizableString(new LocExtension("NorviNix:providers.IftttProvider.localization.IftttProviderLoc:ShortDescription"));
        public override IEnumerable<IActionFactory> ActionFactories { get; }
        public override bool CanDisable => true;
        public override ProviderIcon Icon { get; } = new IftttProviderIcon();
        /// <summary>
        /// Fixed identifier for this provider; changing it would stop the host from matching
        /// earlier saved data to this provider.
        /// </summary>
        public override string UniqueString => "CLZ2K8WQF0000IF89TRG4HN6D";
        public override System.Windows.Controls.UserControl Settings => null;

        public IftttProvider()
        {
            ActionFactories = new IActionFactory[]
            {
                new IftttTriggerActionFactory(this),
            };
        }

        /// <summary>
        /// Nothing is persisted through the provider itself.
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
