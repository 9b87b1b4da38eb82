/*
 * Settings page that loads autostart, start-minimized, brightness and language from the shared
 * config and writes each later change back with SaveConfig. Autostart is mirrored into the current
 * user's Run registry key, and the language goes to the localization engine and into the config.
 * LoadSettings runs before InitializeComponent, so the bound properties already hold the config
 * values when the XAML is built. The brightness slider is saved once when a drag ends rather than
 * on each value change during the drag.
 */
using log4net;

using Microsoft.Win32;
using PelnoNor.WPF.controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WPFLocalizeExtension.Engine;

namespace PelnoNor.WPF.pages
{
    public class SelectableLanguage
    {
        public CultureInfo Culture { get; }

        public string Name { get; }
        public string NativeName { get; }

        public SelectableLanguage(CultureInfo culture)
        {
            Culture = culture;
            Name = culture.Name;
            NativeName = culture.NativeName;
        }
    }

    public partial class SettingsPage : DisposableUserControl
    {
        private readonly ConfigManager _configManager = ConfigManager.Instance;

        /// <summary>
        /// True from thumb drag start until drag completion; while set, BrightnessChanged does not
        /// save.
        /// </summary>
        private bool _sliderDrag;

        public bool Autostart { get; set; }
        public bool StartMinimized { get; set; }
        public string Version { get; set; } = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        public double Brightness { get; set; }
        /// <summary>
        /// Only these two languages can be chosen; index 0 (en-US) is the fallback.
        /// </summary>
        public List<SelectableLanguage> Languages { get; } = new List<SelectableLanguage> { new SelectableLanguage(new CultureInfo("en-US")), new SelectableLanguage(new CultureInfo("lv-LV")) };
        public int SelectedLanguageIndex { get; set; }

        public SettingsPage()
        {
            LoadSettings();
            InitializeComponent();
        }

        private void LoadSettings()
        {
            Autostart = _configManager.ConfigModel.ApplicationSettings.Autostart;
            StartMinimized = _configManager.ConfigModel.ApplicationSettings.StartMinimized;
            Brightness = _configManager.ConfigModel.GlobalDeviceSettings.Brightness;
            // Syncs the Run registry entry with the config on every page load, not only when the
            // checkbox changes.
            RegisterStartup(_configManager.ConfigModel.ApplicationSettings.Autostart);

            var configLanguage = _configManager.ConfigModel.ApplicationSettings.Language;
            // A missing or unlisted config language falls back to en-US, e.g. "de-DE" gives index
            // 0.
            var selectedLanguage = Languages.FirstOrDefault(l => l.Name == configLanguage) ?? Languages[0];
            SelectedLanguageIndex = Languages.IndexOf(selectedLanguage);
            SetLanguage(selectedLanguage.Culture);

            // Saving is needed because SetLanguage writes the chosen culture name back into the
            // config, which may replace an unlisted value.
            _configManager.SaveConfig();
        }

        private void RegisterStartup(bool enabled)
        {
            // Opened writable; if the key cannot be opened, enabling writes nothing and disabling
            // returns early.
            using var key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

            if (enabled)
            {
                // Stores the executable's path without quotes, so the run entry is this exact path.
                key?.SetValue("NorviNix", Environment.ProcessPath);
            }
            else
            {
                // Deletes only when the value exists, because RegistryKey.DeleteValue throws for a
                // missing name.
                if (key == null || !key.GetValueNames().Contains("NorviNix"))
                {
                    return;
                }

                key.DeleteValue("NorviNix");
            }
        }

        private void SetLanguage(CultureInfo culture)
        {
            // Also makes the current thread culture follow the selected culture.
            LocalizeDictionary.Instance.SetCurrentThreadCulture = true;
            LocalizeDictionary.Instance.Culture = culture;
            _configManager.ConfigModel.ApplicationSettings.Language = culture.Name;
        }

        private void AutostartChanged(object sender, RoutedEventArgs e)
        {
            RegisterStartup(Autostart);
            _configManager.ConfigModel.ApplicationSettings.Autostart = Autostart;
            _configManager.SaveConfig();
        }

        private void StartMinimizedChanged(object sender, RoutedEventArgs e)
        {
            _configManager.ConfigModel.ApplicationSettings.StartMinimized = StartMinimized;
            _configManager.SaveConfig();
        }

        private void BrightnessChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_sliderDrag)
            {
                return;
            }

            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even number:
            // 42.5 stores 42 and 43.5 stores 44.
            _configManager.ConfigModel.GlobalDeviceSettings.Brightness = Convert.ToInt32(Brightness);
            _configManager.SaveConfig();
        }

        private void OnThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            _sliderDrag = true;
        }

        private void OnThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            _sliderDrag = false;
            // Saves the final slider value once, since the saves during the drag were skipped.
            _configManager.ConfigModel.GlobalDeviceSettings.Brightness = Convert.ToInt32(Brightness);
            _configManager.SaveConfig();
        }

        private void OnSelectedLanguageChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedLanguageIndex is already updated by the binding when this runs, so it
            // indexes the newly chosen language.
            SetLanguage(Languages[SelectedLanguageIndex].Culture);
            _configManager.SaveConfig();
        }
    }
}
