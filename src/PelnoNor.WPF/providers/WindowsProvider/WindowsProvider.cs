namespace PelnoNor.WPF.providers.WindowsProvider
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    using actions;
    using ui.icons;

    using Localization;

    using Providers;
    using Providers.Actions;
    using Providers.UI;

    /// <summary>
    /// Provider for the Windows key press and command prompt actions. It keeps no settings of its
    /// own.
    /// </summary>
    public class WindowsProvider : Provider
    {
        public WindowsProvider()
        {
            // Both factories are handed this instance, so the actions they create report this
            // provider and copy its icon.
            ActionFactories = new IActionFactory[]
            {
                new KeyPressActionFactory(this),
                new CommandPromptCommandActionFactory(this)
            };
        }

        #region Implementation of IProvider

        /// <summary>
        /// This provider cannot be switched off by the user.
        /// </summary>
        public override bool CanDisable => false;

        public override IEnumerable<IActionFactory> ActionFactories { get; }

        public override string GetSettings()
        {
            // Null means there is nothing to persist, and LoadSettings accepts it back.
            return null;
        }

        public override ProviderIcon Icon { get; } = new WindowsProviderIcon();

        public override bool LoadSettings(string settings)
        {
            return true;
        }

        public override LocalizableString Description { get; } = new LocalizableString(new WPFLocalizeExtension.Extensions.LocExtension("NorviNix:providers.WindowsProvider.localization.WindowsProviderLoc:LongDescription"));

        public override LocalizableString ShortDescription { get; } = new LocalizableString(new WPFLocalizeExtension.Extensions.LocExtension("NorviNix:providers.WindowsProvider.localization.WindowsProviderLoc:ShortDescription"));

        public override LocalizableString Name { get; } = new LocalizableString(new WPFLocalizeExtension.Extensions.LocExtension("NorviNix:providers.WindowsProvider.localization.WindowsProviderLoc:Name"));

        public override UserControl Settings => null;

        /// <summary>
        /// Identifies this provider in saved data, so changing it would orphan stored
        /// configuration.
        /// </summary>
        public override string UniqueString => "CLIP3YUZP000284056ZKL85RD";

        #endregion
    }
}
