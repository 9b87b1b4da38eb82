/*
 * Creates ToggleAction instances for AudioProvider, either new or rebuilt from a stored settings
 * string. It also provides the localized name and description that each action copies at
 * construction.
 */
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.AudioProvider.actions
{
    public class ToggleActionFactory : ActionFactory
    {
        private readonly AudioProvider _provider;

        public override string UniqueString => "CLWTWGRSI0003W8894FKS7ZBO";

        public override LocalizableString Name { get; } =
            new LocalizableString(
                new LocExtension(
                    "NorviNix:providers.AudioProvider.localization.AudioProviderLoc:ToggleActionName"));

        public override LocalizableString Description { get; } =
            new LocalizableString(
                new LocExtension(
                    "NorviNix:providers.AudioProvider.localization.AudioProviderLoc:ToggleActionDescription"));

        public ToggleActionFactory(AudioProvider provider)
        {
            _provider = provider;
        }

        public override IAction CreateNew()
        {
            return new ToggleAction(this, _provider);
        }

        /// <summary>
        /// Returns null for a null string, and also when LoadSettings reports that deserialization
        /// failed. Callers therefore get either a fully loaded action or nothing.
        /// </summary>
        public override IAction CreateFromSettings(string settings)
        {
            if (settings == null)
            {
                return null;
            }

            var action = new ToggleAction(this, _provider);
            if (!action.LoadSettings(settings))
            {
                return null;
            }

            return action;
        }
    }
}
