namespace PelnoNor.Providers
{
    /// <summary>
    /// Names one trigger of one interaction provider of one device, by their unique strings.
    /// Callers compare paths field by field.
    /// </summary>
    public class TriggerPath
    {
        public string DeviceUniqueString { get; }

        public string ProviderUniqueString { get; }

        public string TriggerUniqueString { get; }

        public TriggerPath(string deviceUniqueString, string providerUniqueString, string triggerUniqueString)
        {
            DeviceUniqueString = deviceUniqueString;
            ProviderUniqueString = providerUniqueString;
            TriggerUniqueString = triggerUniqueString;
        }
    }
}
