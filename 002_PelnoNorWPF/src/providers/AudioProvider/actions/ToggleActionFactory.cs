using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.AudioProvider.actions
{
    /// <summary>
    /// Creates toggle actions bound to the audio provider.
    /// </summary>
    public class ToggleActionFactory : ActionFactory
    {
        private readonly AudioProvider _provider;

        public override string UniqueString => "CLWTM9NUA0001W889CKQBYTTN";

        public override LocalizableString Name { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AudioProvider.localization.AudioProviderLoc:ToggleActionName"));

        public override LocalizableString Description { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AudioProvider.localization.AudioProviderLoc:ToggleActionDescription"));

        public ToggleActionFactory(AudioProvider deviceProvider)
        {
            _provider = deviceProvider;
        }

        public override IAction CreateNew()
        {
            return new ToggleAction(this, _provider);
        }

        /// <summary>
        /// Returns null for null settings or settings that fail to deserialize.
        /// </summary>
        public override IAction CreateFromSettings(string settings)
        {
            if (settings == null) return null;

            var newAction = new ToggleAction(this, _provider);
            return newAction.LoadSettings(settings) ? newAction : null;
        }
    }
}
