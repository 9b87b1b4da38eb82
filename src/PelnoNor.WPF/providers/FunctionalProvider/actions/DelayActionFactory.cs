/*
 * Builds DelayAction instances for FunctionalProvider, either blank or restored from a stored
 * settings string. It also supplies the localized name and description for them.
 */
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.FunctionalProvider.actions
{
    public class DelayActionFactory : ActionFactory
    {
        private readonly FunctionalProvider _provider;

        public override string UniqueString => "CLKFAD2VE0001LS05QM8EBFBF";

        public override LocalizableString Name { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.FunctionalProvider.localization.FunctionalProviderLoc:DelayActionName"));

        public override LocalizableString Description { get; } = new LocalizableString(
            new LocExtension("NorviNix:providers.FunctionalProvider.localization.FunctionalProviderLoc:DelayActionDescription"));

        public DelayActionFactory(FunctionalProvider provider)
        {
            _provider = provider;
        }

        public override IAction CreateNew()
        {
            return new DelayAction(this, _provider);
        }

        /// <summary>
        /// A null string returns null at once. Otherwise a new action is built and kept only if its
        /// LoadSettings reports success, so a failed load yields null.
        /// </summary>
        public override IAction CreateFromSettings(string settings)
        {
            if (settings == null) return null;

            var newAction = new DelayAction(this, _provider);
            return newAction.LoadSettings(settings) ? newAction : null;
        }
    }
}
