using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.TeamsProvider.actions
{
    /// <summary>
    /// Creates presence-change actions bound to one provider. UniqueString identifies this action
    /// type, so changing it would orphan stored actions of this type.
    /// </summary>
    public class ChangePresenceActionFactory : ActionFactory
    {
        private readonly TeamsProvider _provider;

        public override string UniqueString => "CLY7LAXJH00006089I8PF9X5I";
        /// <summary>
        /// Builds the key as "assembly:resource dictionary:key".
        /// </summary>
        public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:" + nameof(providers) + "." + nameof(TeamsProvider) + ".localization." + nameof(localization.TeamsProviderLoc) + ":" + "ChangePresenceAction.Name"));
        public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:" + nameof(providers) + "." + nameof(TeamsProvider) + ".localization." + nameof(localization.TeamsProviderLoc) + ":" + "ChangePresenceAction.Description"));

        public ChangePresenceActionFactory(TeamsProvider provider)
        {
            _provider = provider;
        }

        public override IAction CreateNew()
        {
            return new ChangePresenceAction(this, _provider);
        }

        public override IAction CreateFromSettings(string settings)
        {
            // A null settings string yields no action instead of one with default settings.
            if (settings == null)
            {
                return null;
            }

            var newAction = new ChangePresenceAction(this, _provider);
            // Returns null when the stored settings cannot be loaded.
            return !newAction.LoadSettings(settings) ? null : newAction;
        }
    }
}
