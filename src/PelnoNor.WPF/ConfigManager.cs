using System;
using System.IO;
using log4net;
using Tomlyn;

namespace PelnoNor.WPF
{
    /// <summary>
    /// Reads the config file once when first used and writes the whole model back on every
    /// SaveConfig. A missing or unreadable file gives the defaults of ConfigModel.
    /// </summary>
    public class ConfigManager
    {
        private static readonly ILog Log = LogManager.GetLogger("ConfigManager");

        public static ConfigManager Instance => LazyInstance.Value;

        /// <summary>
        /// The app's folder under LocalApplicationData, which TokenProvider also uses.
        /// </summary>
        public static readonly string ApplicationDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ralvinix", "NorviNix");

        private readonly object _saveLock = new object();
        private readonly string _configPath;

        /// <summary>
        /// The folder of the config file; other files of the app (recipes.json) sit beside it.
        /// </summary>
        public string FolderPath { get; }

        public ConfigModel ConfigModel { get; }

        private ConfigManager() : this(ApplicationDataPath)
        {
        }

        internal ConfigManager(string folderPath)
        {
            FolderPath = folderPath;
            _configPath = Path.Combine(folderPath, "config.toml");
            ConfigModel = LoadConfig();
        }

        private ConfigModel LoadConfig()
        {
            if (!File.Exists(_configPath))
            {
                Log.Info("No config file, using defaults.");
                return new ConfigModel();
            }

            try
            {
                return Toml.ToModel<ConfigModel>(File.ReadAllText(_configPath), _configPath);
            }
            catch (Exception e)
            {
                // The file is left as it is until the next save overwrites it.
                Log.Error($"Could not read config file {_configPath}, using defaults.", e);
                return new ConfigModel();
            }
        }

        public void SaveConfig()
        {
            // Devices save from the UI thread and actions may save from elsewhere, so writes are
            // kept from overlapping.
            lock (_saveLock)
            {
                Directory.CreateDirectory(FolderPath);
                File.WriteAllText(_configPath, Toml.FromModel(ConfigModel));
            }
        }

        private static readonly Lazy<ConfigManager> LazyInstance = new Lazy<ConfigManager>(() => new ConfigManager());
    }
}
