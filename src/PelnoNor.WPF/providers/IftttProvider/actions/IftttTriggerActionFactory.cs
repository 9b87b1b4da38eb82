using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.IftttProvider.actions
{
    /// <summary>
    /// Creates trigger actions for one provider; UniqueString is the type identifier stored with
    /// saved actions.
    /// </summary>
    public class IftttTriggerActionFactory : ActionFactory
    {
        private readonly IftttProvider _provider;

        public override string UniqueString => "CLZ2KBM7T0000IF89ACT5QJ2R";
        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.IftttProvider.localization.IftttProviderLoc:IftttTriggerAction.Name"));
        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.IftttProvider.localization.IftttProviderLoc:IftttTriggerAction.Description"));

        public IftttTriggerActionFactory(IftttProvider provider)
        {
            _provider = provider;
        }

        public override IAction CreateNew()
        {
            return new IftttTriggerAction(this, _provider);
        }

        public override IAction CreateFromSettings(string settings)
        {
            // The action always stores a settings object, so null cannot be one of its own.
            if (settings == null)
            {
                return null;
            }

            var newAction = new IftttTriggerAction(this, _provider);
            return !newAction.LoadSettings(settings) ? null : newAction;
        }
    }
}
