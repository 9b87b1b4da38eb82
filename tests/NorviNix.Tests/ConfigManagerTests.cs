using System.Collections.Generic;
using System.IO;
using PelnoNor.WPF;
using Xunit;

namespace NorviNix.Tests
{
    public class ConfigManagerTests
    {
        /// <summary>
        /// An action's settings as the actions write them: XML over several lines, with quotes.
        /// </summary>
        private const string XmlSettings = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<SettingsObject>\r\n  <Delay>250</Delay>\r\n</SettingsObject>";

        [Fact]
        public void SettingsTriggersProvidersAndDevicesSurviveSaveAndReload()
        {
            using var folder = new TempFolder();
            var saved = new ConfigManager(folder.Path);
            var model = saved.ConfigModel;
            model.ApplicationSettings.Autostart = true;
            model.ApplicationSettings.StartMinimized = true;
            model.ApplicationSettings.Language = "lv-LV";
            model.GlobalDeviceSettings.Brightness = 40;
            model.Triggers.Add(new TriggerTable
            {
                Path = new TriggerPathTable { DeviceUniqueString = "258", ProviderUniqueString = "P", TriggerUniqueString = "T" },
                Actions = new List<ActionTable>
                {
                    new ActionTable { ProviderUniqueString = "A1", TypeUniqueString = "X1", Settings = XmlSettings },
                    new ActionTable { ProviderUniqueString = "A2", TypeUniqueString = "X2", Settings = null }
                }
            });
            model.Providers.Add(new ProviderTable { UniqueString = "A1", Enabled = true, Settings = "<SettingsObject />" });
            model.Devices.Add(new DeviceTable { FactoryUniqueString = "F", UniqueString = "258", Name = "Pad \"one\"", Settings = XmlSettings });
            saved.SaveConfig();

            var loaded = new ConfigManager(folder.Path).ConfigModel;

            Assert.True(loaded.ApplicationSettings.Autostart);
            Assert.True(loaded.ApplicationSettings.StartMinimized);
            Assert.Equal("lv-LV", loaded.ApplicationSettings.Language);
            Assert.Equal(40, loaded.GlobalDeviceSettings.Brightness);

            var trigger = Assert.Single(loaded.Triggers);
            Assert.Equal(("258", "P", "T"), (trigger.Path.DeviceUniqueString, trigger.Path.ProviderUniqueString, trigger.Path.TriggerUniqueString));
            Assert.Equal(2, trigger.Actions.Count);
            Assert.Equal(("A1", "X1", XmlSettings), (trigger.Actions[0].ProviderUniqueString, trigger.Actions[0].TypeUniqueString, trigger.Actions[0].Settings));
            Assert.Equal(("A2", "X2", (string)null), (trigger.Actions[1].ProviderUniqueString, trigger.Actions[1].TypeUniqueString, trigger.Actions[1].Settings));

            var provider = Assert.Single(loaded.Providers);
            Assert.Equal(("A1", true, "<SettingsObject />"), (provider.UniqueString, provider.Enabled, provider.Settings));

            var device = Assert.Single(loaded.Devices);
            Assert.Equal(("F", "258", "Pad \"one\"", XmlSettings), (device.FactoryUniqueString, device.UniqueString, device.Name, device.Settings));
        }

        /// <summary>
        /// No file, or one that is not TOML, gives the defaults; saving then writes a good file.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("[application_settings\nautostart = ")]
        public void MissingOrUnreadableFileGivesDefaults(string content)
        {
            using var folder = new TempFolder();
            if (content != null)
            {
                Directory.CreateDirectory(folder.Path);
                File.WriteAllText(Path.Combine(folder.Path, "config.toml"), content);
            }

            var manager = new ConfigManager(folder.Path);

            Assert.False(manager.ConfigModel.ApplicationSettings.Autostart);
            Assert.Null(manager.ConfigModel.ApplicationSettings.Language);
            Assert.Equal(100, manager.ConfigModel.GlobalDeviceSettings.Brightness);
            Assert.Empty(manager.ConfigModel.Triggers);
            Assert.Empty(manager.ConfigModel.Devices);

            manager.ConfigModel.GlobalDeviceSettings.Brightness = 10;
            manager.SaveConfig();
            Assert.Equal(10, new ConfigManager(folder.Path).ConfigModel.GlobalDeviceSettings.Brightness);
        }
    }
}
