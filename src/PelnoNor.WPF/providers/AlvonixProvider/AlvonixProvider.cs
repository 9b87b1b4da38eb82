using System.Collections.Generic;
using System.Windows.Controls;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.providers.AlvonixProvider.actions;
using PelnoNor.WPF.providers.AlvonixProvider.ui.icons;
using PelnoNor.WPF.providers.AlvonixProvider.utils;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.AlvonixProvider {
    /// <summary>
    /// Provider for the status light, reached through its tray application over a named pipe; one
    /// pipe client is shared by all colour actions.
    /// </summary>
    public class AlvonixProvider : Provider {
        /// <summary>
        /// Gets whether or not this provider can be disabled, disabling the provider, just disables the possibility of hooking it to a <see cref="ISmartButton"/>
        /// </summary>
        public override bool CanDisable => true;

        /// <summary>
        /// Gets the unique string linked with the provider. Always remember to write a new one (using a random string generator is a good idea) the previous one have been used by other providers.
        /// </summary>
        public override string UniqueString => "CLIP33C7900008405M8EMVRR3";

        /// <summary>
        /// Gets the name of the provider, will be used as ID for localization and when saving settings
        /// </summary>
        public override LocalizableString Name { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:Name")
        );

        /// <summary>
        /// Gets the provider description, used when displaying a longer text and setting tooltips
        /// </summary>
        public override LocalizableString Description { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:LongDescription")
        );

        /// <summary>
        /// Gets the short version of the description, used when informing screen readers about content inside of lists and such
        /// </summary>
        public override LocalizableString ShortDescription { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:ShortDescription")
        );

        /// <summary>
        /// Gets the <see cref="IActionFactory"/> implementations associated with the provider
        /// </summary>
        public override IEnumerable<IActionFactory> ActionFactories { get; }

        /// <summary>
        /// Gets the settings UI for the provider, <see cref="AlvonixProvider"/> doesn't have any settings so we return Null
        /// </summary>
        public override UserControl Settings => null;

        /// <summary>
        /// Gets the <see cref="ProviderIcon"/> used to identify the provider
        /// </summary>
        public override ProviderIcon Icon { get; } = new AlvonixProviderIcon();
        
        /// <summary>
        /// Gets the PipeClient object responsible for handling communication with the Alvonix application running in the tray.
        /// </summary>
        public PipeClient PipeClient { get; } = new PipeClient();

        /// <summary>
        /// Call back that gets called after the provider has been created, used when wanting to instantiate fields 
        /// </summary>
        public AlvonixProvider() {
            // The factory receives this instance so its actions can reach the shared PipeClient;
            // created in the constructor because the factory needs a reference to this provider.
            ActionFactories = new[] {
                new AlvonixColorActionFactory(this)
            };
        }

        /// <summary>
        /// Get the providers settings as a string, this can be any data type, so feel free to create your own markup language for the content.
        /// </summary>
        /// <returns>Stringified version of the providers settings</returns>
        public override string GetSettings() {
            // The provider keeps no settings of its own, so nothing is saved.
            return null;
        }

        /// <summary>
        /// Give the provider the settings <see cref="GetSettings"/> returned earlier
        /// </summary>
        /// <param name="settings">Settings</param>
        /// <returns>True if the string could be successfully decoded, false if an issue occurred</returns>
        public override bool LoadSettings(string settings) {
            // With nothing to load, any string is accepted and loading always succeeds.
            return true;
        }
    }
}
