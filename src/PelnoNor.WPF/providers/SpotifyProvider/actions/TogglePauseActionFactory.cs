using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.SpotifyProvider.actions {
    /// <summary>
    /// <see cref="IActionFactory"/> for the <see cref="TogglePauseAction"/>
    /// </summary>
    public class TogglePauseActionFactory : ActionFactory {
        /// <summary>
        /// Reference to the <see cref="IProvider"/> the <see cref="IActionFactory"/> is associated with
        /// </summary>
        private readonly SpotifyProvider _provider;

        /// <summary>
        /// Gets the unique string associated with the <see cref="TogglePauseActionFactory"/>
        /// </summary>
        public override string UniqueString => "CLLVB7BBW00087S05VCF7S9SL";

        /// <summary>
        /// Gets the name of the <see cref="TogglePauseActionFactory"/>
        /// </summary>
        public override LocalizableString Name { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.SpotifyProvider.localization.SpotifyProviderLoc:TogglePauseActionName")
        );

        /// <summary>
        /// Gets the description of the <see cref="TogglePauseActionFactory"/>
        /// </summary>
        public override LocalizableString Description { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.SpotifyProvider.localization.SpotifyProviderLoc:TogglePauseActionDescription")
        );

        /// <summary>
        /// Constructor used when provider factory is created
        /// </summary>
        /// <param name="provider"><see cref="SpotifyProvider"/> associated with the <see cref="IActionFactory"/></param>
        public TogglePauseActionFactory(SpotifyProvider provider) {
            // The provider is only stored here and handed to every action this factory creates.
            _provider = provider;
        }

        /// <summary>
        /// Create a new action of type the <see cref="IActionFactory"/> provide
        /// </summary>
        /// <returns><see cref="IAction"/> created</returns>
        public override IAction CreateNew() {
            // Each call builds an independent action bound to this factory and its provider.
            return new TogglePauseAction(this, _provider);
        }

        /// <summary>
        /// Create a new action based on a stringified version of the settings meant for this action
        /// </summary>
        /// <param name="settings">Stringified version of the settings</param>
        /// <returns><see cref="IAction"/> created</returns>
        public override IAction CreateFromSettings(string settings) {
            // A null result tells the caller the saved string was rejected; with the current
            // LoadSettings this never happens.
            var action = new TogglePauseAction(this, _provider);
            if(!action.LoadSettings(settings)) {
                return null;
            }

            return action;
        }
    }
}
