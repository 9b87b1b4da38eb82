/*
 * Builds MuteAction instances for AudioProvider, either blank or restored from a saved settings
 * string. It also supplies the localized name and description that each such action copies.
 */
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.AudioProvider.actions
{
    public class MuteActionFactory : ActionFactory
    {
        private readonly AudioProvider _provider;

        public override string UniqueString => "CLWTM0CJJ0001W889EJTK06WT";

        public override LocalizableString Name { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AudioProvider.localization.AudioProviderLoc:MuteActionName"));

        public override LocalizableString Description { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.AudioProvider.localization.AudioProviderLoc:MuteActionDescription"));

        public MuteActionFactory(AudioProvider provider)
        {
            _provider = provider;
        }

        public override IAction CreateNew()
        {
            return new MuteAction(this, _provider);
        }

        /// <summary>
        /// A null string yields null without building an action. A string the settings control
        /// cannot deserialize also yields null, and the freshly built action is dropped.
        /// </summary>
        public override IAction CreateFromSettings(string settings)
        {
            if (settings == null) return null;

            var newAction = new MuteAction(this, _provider);
            return newAction.LoadSettings(settings) ? newAction : null;
        }
    }
}
