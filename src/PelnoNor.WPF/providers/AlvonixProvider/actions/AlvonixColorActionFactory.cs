using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.AlvonixProvider.actions {
    /// <summary>
    /// <see cref="IActionFactory"/> for the <see cref="AlvonixColorAction"/>
    /// </summary>
    public class AlvonixColorActionFactory : ActionFactory {
        /// <summary>
        /// Reference to the <see cref="IProvider"/> the <see cref="IActionFactory"/> is associated with
        /// </summary>
        private readonly AlvonixProvider _provider;

        /// <summary>
        /// Gets the unique string associated with the <see cref="AlvonixColorActionFactory"/>
        /// </summary>
        public override string UniqueString => "CLLVB7BBW00087S05VCF7S9SL";

        /// <summary>
        /// Gets the name of the <see cref="AlvonixColorActionFactory"/>
        /// </summary>
        public override LocalizableString Name { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:AlvonixColorActionName")
        );

        /// <summary>
        /// Gets the description of the <see cref="AlvonixColorActionFactory"/>
        /// </summary>
        public override LocalizableString Description { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AlvonixProvider.localization.AlvonixProviderLoc:AlvonixColorActionDescription")
        );

        /// <summary>
        /// Constructor used when provider factory is created
        /// </summary>
        /// <param name="provider"><see cref="AlvonixProvider"/> associated with the <see cref="IActionFactory"/></param>
        public AlvonixColorActionFactory(AlvonixProvider provider) {
            // The provider is stored and passed to every action so they all share its pipe client.
            _provider = provider;
        }

        /// <summary>
        /// Create a new action of type the <see cref="IActionFactory"/> provide
        /// </summary>
        /// <returns><see cref="IAction"/> created</returns>
        public override IAction CreateNew() {
            // Each new action starts with its own settings UI and colour state.
            return new AlvonixColorAction(this, _provider);
        }

        /// <summary>
        /// Create a new action based on a stringified version of the settings meant for this action
        /// </summary>
        /// <param name="settings">Stringified version of the settings</param>
        /// <returns><see cref="IAction"/> created</returns>
        public override IAction CreateFromSettings(string settings) {
            // A null result tells the caller the saved string could not be read into colour
            // settings.
            var action = new AlvonixColorAction(this, _provider);
            if (!action.LoadSettings(settings)) {
                return null;
            }

            return action;
        }
    }
}
