/*
 * Creates UnmuteAction instances for an AudioProvider, either blank through CreateNew or rebuilt
 * from a stored settings string. UniqueString is a fixed identifier. Name and Description are
 * localized resource entries that each created action copies.
 */
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.AudioProvider.actions
{
    public class UnmuteActionFactory : ActionFactory
    {
        private readonly AudioProvider _provider;

        public override string UniqueString => "CLWTW4NL10002W889RIIKGBVG";

        public override LocalizableString Name { get; } =
            new LocalizableString(
                new LocExtension(
                    "NorviNix:providers.AudioProvider.localization.AudioProviderLoc:UnmuteActionName"));

        public override LocalizableString Description { get; } =
            new LocalizableString(
                new LocExtension(
                    "NorviNix:providers.AudioProvider.localization.AudioProviderLoc:UnmuteActionDescription"));

        public UnmuteActionFactory(AudioProvider provider)
        {
            _provider = provider;
        }

        public override IAction CreateNew()
        {
            return new UnmuteAction(this, _provider);
        }

        public override IAction CreateFromSettings(string settings)
        {
            // Null settings and settings the action fails to load both yield null instead of an
            // action.
            if (settings == null)
            {
                return null;
            }

            // A new action is built first, then filled from the string, and handed out only if
            // loading succeeded.
            var action = new UnmuteAction(this, _provider);
            if (!action.LoadSettings(settings))
            {
                return null;
            }

            return action;
        }
    }
}
