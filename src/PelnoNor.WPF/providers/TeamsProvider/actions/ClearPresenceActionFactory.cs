using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.TeamsProvider.actions
{
    /// <summary>
    /// Creates clear-presence actions for one provider; UniqueString is the type identifier stored
    /// with saved actions.
    /// </summary>
    public class ClearPresenceActionFactory : ActionFactory
    {
        private readonly TeamsProvider _provider;

        public override string UniqueString => "CLY8BDOJO0000GS89PLHKABWM";
        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:" + nameof(providers) + "." + nameof(TeamsProvider) + ".localization." + nameof(localization.TeamsProviderLoc) + ":" + "ClearPresenceAction.Name"));
        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:" + nameof(providers) + "." + nameof(TeamsProvider) + ".localization." + nameof(localization.TeamsProviderLoc) + ":" + "ClearPresenceAction.Description"));

        public ClearPresenceActionFactory(TeamsProvider provider)
        {
            _provider = provider;
        }

        public override IAction CreateNew()
        {
            return new ClearPresenceAction(this, _provider);
        }

        public override IAction CreateFromSettings(string settings)
        {
            // Unlike the change-presence factory, null settings are allowed here, since this
            // action stores null.
            var newAction = new ClearPresenceAction(this, _provider);
            return !newAction.LoadSettings(settings) ? null : newAction;
        }
    }
}
