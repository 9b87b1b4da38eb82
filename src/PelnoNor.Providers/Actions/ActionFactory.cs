using PelnoNor.Localization;

namespace PelnoNor.Providers.Actions
{
    public abstract class ActionFactory : IActionFactory
    {
        public abstract string UniqueString { get; }

        public abstract LocalizableString Name { get; }

        public abstract LocalizableString Description { get; }

        public abstract IAction CreateNew();

        public abstract IAction CreateFromSettings(string settings);
    }
}
