using System.Collections.Generic;

namespace PelnoNor.WPF
{
    /// <summary>
    /// The whole config file as Tomlyn maps it: each property is a table or an array of tables,
    /// named in snake_case in the file. Every default here is what a missing file gives.
    /// </summary>
    public class ConfigModel
    {
        public ApplicationSettings ApplicationSettings { get; set; } = new ApplicationSettings();

        public GlobalDeviceSettings GlobalDeviceSettings { get; set; } = new GlobalDeviceSettings();

        public List<TriggerTable> Triggers { get; set; } = new List<TriggerTable>();

        public List<ProviderTable> Providers { get; set; } = new List<ProviderTable>();

        public List<DeviceTable> Devices { get; set; } = new List<DeviceTable>();
    }

    public class ApplicationSettings
    {
        public bool Autostart { get; set; }

        public bool StartMinimized { get; set; }

        /// <summary>
        /// A culture name such as "lv-LV"; null until the settings page first stores one.
        /// </summary>
        public string Language { get; set; }
    }

    public class GlobalDeviceSettings
    {
        /// <summary>
        /// 0 to 100, the percentage every colour sent to a device is scaled by.
        /// </summary>
        public int Brightness { get; set; } = 100;
    }

    public class TriggerTable
    {
        public TriggerPathTable Path { get; set; }

        /// <summary>
        /// In the order the actions run.
        /// </summary>
        public List<ActionTable> Actions { get; set; } = new List<ActionTable>();
    }

    public class TriggerPathTable
    {
        public string DeviceUniqueString { get; set; }

        public string ProviderUniqueString { get; set; }

        public string TriggerUniqueString { get; set; }
    }

    public class ActionTable
    {
        public string ProviderUniqueString { get; set; }

        /// <summary>
        /// The UniqueString of the action's factory.
        /// </summary>
        public string TypeUniqueString { get; set; }

        /// <summary>
        /// The action's own settings string; TOML has no null, so a null is left out of the file
        /// and read back as null.
        /// </summary>
        public string Settings { get; set; }
    }

    public class ProviderTable
    {
        public string UniqueString { get; set; }

        public bool Enabled { get; set; }

        public string Settings { get; set; }
    }

    /// <summary>
    /// A device that was plugged in once, so it is listed (as disconnected) while it is away.
    /// </summary>
    public class DeviceTable
    {
        public string FactoryUniqueString { get; set; }

        public string UniqueString { get; set; }

        public string Name { get; set; }

        public string Settings { get; set; }
    }
}
