using PelnoNor.Localization;

namespace PelnoNor.Providers.Actions
{
    /// <summary>
    /// Makes the actions of one type. Its UniqueString is the action type's, stored beside the
    /// provider's to find the factory again.
    /// </summary>
    public interface IActionFactory
    {
        string UniqueString { get; }

        LocalizableString Name { get; }

        LocalizableString Description { get; }

        IAction CreateNew();

        /// <summary>
        /// Null when the settings cannot be read.
        /// </summary>
        IAction CreateFromSettings(string settings);
    }
}
