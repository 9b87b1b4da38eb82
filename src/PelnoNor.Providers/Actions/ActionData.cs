namespace PelnoNor.Providers.Actions
{
    /// <summary>
    /// An action as plain data, as recipes hold it: the provider's unique string, the action
    /// type's (its factory's UniqueString) and the settings string the factory reads.
    /// </summary>
    public class ActionData
    {
        public string ProviderUniqueString { get; }

        public string UniqueString { get; }

        public string Settings { get; }

        public ActionData(string providerUniqueString, string uniqueString, string settings)
        {
            ProviderUniqueString = providerUniqueString;
            UniqueString = uniqueString;
            Settings = settings;
        }
    }
}
