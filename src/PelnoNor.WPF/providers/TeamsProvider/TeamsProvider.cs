/*
 * Registers the presence integration with the host as a Provider, with a fixed localized name and
 * descriptions, an icon, a settings control and two action factories: one changes presence and one
 * clears it. Each factory is given this provider instance. The provider keeps no serialized
 * settings of its own, so saving yields null and loading reports success.
 */
using System.Collections.Generic;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using WPFLocalizeExtension.Extensions;
using PelnoNor.WPF.providers.TeamsProvider.actions;
using PelnoNor.WPF.providers.TeamsProvider.ui.icons;
using PelnoNor.WPF.providers.TeamsProvider.ui.settings;

namespace PelnoNor.WPF.providers.TeamsProvider
{
    public class TeamsProvider : Provider
    {
        /// <summary>
        /// One settings control per provider instance; Settings returns this same object every time
        /// it is read.
        /// </summary>
        private readonly TeamsProviderSettings _settings = new TeamsProviderSettings();
        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.TeamsProvider.localization.TeamsProviderLoc:Name"));
        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.TeamsProvider.localization.TeamsProviderLoc:LongDescription"));
        public override LocalizableString ShortDescription { get; } = new LocalizableString(new LocExtension("NorviNix:providers.TeamsProvider.localization.TeamsProviderLoc:ShortDescription"));
        public override IEnumerable<IActionFactory> ActionFactories { get; }
        public override bool CanDisable => true;
        public override ProviderIcon Icon { get; } = new TeamsProviderIcon();
        public override string UniqueString => "CLY7F6CL80000X089IQFAC04T";
        public override System.Windows.Controls.UserControl Settings => _settings;

        public TeamsProvider()
        {
            // Both factories keep a reference to this provider, so they are built in the
            // constructor once the instance exists.
            ActionFactories = new IActionFactory[]
            {
                new ChangePresenceActionFactory(this),
                new ClearPresenceActionFactory(this),
            };
            
        }

        public override string GetSettings()
        {
            return null;
        }

        /// <summary>
        /// Ignores its input, including null or empty strings, and never fails.
        /// </summary>
        public override bool LoadSettings(string settings)
        {
            return true;
        }
    }
}
