using System;
using log4net;
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;
using Action = PelnoNor.Providers.Actions.Action;

namespace PelnoNor.WPF.providers.WindowsProvider.actions
{
    public class CommandPromptCommandActionFactory : ActionFactory
    {
        private readonly WindowsProvider _provider;

        /// <summary>
        /// Identifies this action type in stored configurations, so changing it separates this type
        /// from actions already saved under the old value.
        /// </summary>
        public override string UniqueString => "CLCQT5BWA0001X805IWX60TJO";
        public override LocalizableString Name { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.WindowsProvider.localization.WindowsProviderLoc:CommandPromptCommandActionName"));
        public override LocalizableString Description { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.WindowsProvider.localization.WindowsProviderLoc:CommandPromptCommandActionDescription"));

        public CommandPromptCommandActionFactory(WindowsProvider provider)
        {
            _provider = provider;
        }

        public override IAction CreateNew()
        {
            return new CommandPromptCommandAction(this, _provider);
        }

        public override IAction CreateFromSettings(string settings)
        {
            // Null settings produce no action rather than one with defaults.
            if (settings == null)
                return null;
            var action = new CommandPromptCommandAction(this, _provider);
            // An action whose settings fail to load is dropped, so callers get null instead of a
            // half-configured action.
            return action.LoadSettings(settings) ? action : null;
        }
    }
}
