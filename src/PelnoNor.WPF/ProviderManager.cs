using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.WPF.providers.AlvonixProvider;
using PelnoNor.WPF.providers.AudioProvider;
using PelnoNor.WPF.providers.FunctionalProvider;
using PelnoNor.WPF.providers.IftttProvider;
using PelnoNor.WPF.providers.SpotifyProvider;
using PelnoNor.WPF.providers.TeamsProvider;
using PelnoNor.WPF.providers.WindowsProvider;
using PelnoNor.WPF.providers.YoutubeProvider;

namespace PelnoNor.WPF
{
    /// <summary>
    /// Owns every provider of the app and keeps their Enabled state and settings in the config.
    /// </summary>
    public class ProviderManager
    {
        private static readonly ILog Log = LogManager.GetLogger("ProviderManager");

        public static ProviderManager Instance => LazyInstance.Value;

        private readonly ConfigManager _configManager = ConfigManager.Instance;

        /// <summary>
        /// In the order the providers are offered when adding an action.
        /// </summary>
        public List<IProvider> Providers { get; }

        public ProviderManager()
        {
            Providers = new List<IProvider>
            {
                new AudioProvider(),
                new SpotifyProvider(),
                new YoutubeProvider(),
                new TeamsProvider(),
                new WindowsProvider(),
                new AlvonixProvider(),
                new FunctionalProvider(),
                new IftttProvider()
            };

            LoadProviders();
        }

        private void LoadProviders()
        {
            foreach (var providerTable in _configManager.ConfigModel.Providers)
            {
                // A provider that is no longer built in is dropped on the next save.
                var provider = GetProviderByUniqueString(providerTable.UniqueString);
                if (provider == null)
                {
                    continue;
                }

                provider.Enabled = providerTable.Enabled;
                if (!provider.LoadSettings(providerTable.Settings))
                {
                    Log.Warn($"Could not load the settings of provider {providerTable.UniqueString}.");
                }
            }
        }

        public void SaveProviders()
        {
            _configManager.ConfigModel.Providers = Providers
                .Select(p => new ProviderTable
                {
                    UniqueString = p.UniqueString,
                    Enabled = p.Enabled,
                    Settings = p.GetSettings()
                }).ToList();
            _configManager.SaveConfig();
        }

        /// <summary>
        /// Null when no provider has this unique string.
        /// </summary>
        public IProvider GetProviderByUniqueString(string uniqueString)
        {
            return Providers.FirstOrDefault(p => p.UniqueString == uniqueString);
        }

        /// <summary>
        /// Null when the provider or its factory of this type is not found.
        /// </summary>
        public IActionFactory GetActionFactoryByUniqueString(string providerUniqueString, string typeUniqueString)
        {
            return GetProviderByUniqueString(providerUniqueString)?.ActionFactories
                .FirstOrDefault(f => f.UniqueString == typeUniqueString);
        }

        private static readonly Lazy<ProviderManager> LazyInstance = new Lazy<ProviderManager>(() => new ProviderManager());
    }
}
