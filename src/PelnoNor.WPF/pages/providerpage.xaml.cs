/*
 * Shows the provider list as two sorted, name-filtered lists: enabled providers and disabled ones
 * the user can add. UpdateProviderLists rebuilds both lists from the shared ProviderManager
 * whenever the search box changes or a provider reports a change to its Enabled property. It then
 * raises change notifications so bound views refresh. Clicking a provider opens its configuration
 * page through the PageManager, and the add button enables a provider and saves.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.WPF.controls;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.pages
{
    /// <summary>
    /// Interaction logic for ProviderPage.xaml
    /// </summary>
    public partial class ProviderPage : DisposableUserControl, INotifyPropertyChanged
    {
        private readonly PageManager _pageManager;
        private readonly ProviderManager _providerManager = ProviderManager.Instance;

        /// <summary>
        /// Rebuilt as new List instances on each update, so views follow them through
        /// PropertyChanged notifications rather than collection events.
        /// </summary>
        public List<IProvider> ActiveProviders { get; private set; } = new();
        public List<IProvider> AvailableProviders { get; private set; } = new();
        public bool HasActive { get; private set; }
        public bool HasAvailable { get; private set; }

        public string SearchText { get; set; } = "";

        public event PropertyChangedEventHandler? PropertyChanged;

        public ProviderPage(PageManager pageManager)
        {
            _pageManager = pageManager;

            // Filling the lists before InitializeComponent means bindings built from the XAML
            // already find populated data.
            UpdateProviderLists();
            foreach (var provider in _providerManager.Providers)
                provider.PropertyChanged += ProviderPropertyChanged;

            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ProviderPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only a change to Enabled can move a provider between the two lists, so other
            // property changes are ignored.
            if (e.PropertyName != "Enabled")
                return;

            UpdateProviderLists();
        }

        private void UpdateProviderLists()
        {
            // The filter is case-insensitive through lowercasing both sides: search "AB" matches
            // "Cabal" because "cabal" contains "ab". An empty SearchText matches every provider,
            // since Contains("") is true.
            ActiveProviders = _providerManager.Providers
                .Where(p => p.Enabled && p.Name.Text.ToLower().Contains(SearchText.ToLower()))
                .OrderBy(p => p.Name.Text)
                .ToList();
            AvailableProviders = _providerManager.Providers
                .Where(p => !p.Enabled && p.Name.Text.ToLower().Contains(SearchText.ToLower()))
                .OrderBy(p => p.Name.Text)
                .ToList();
            HasActive = ActiveProviders.Any();
            HasAvailable = AvailableProviders.Any();
            // Each name must match a property name exactly, or bound views will not pick up the
            // change.
            OnPropertyChanged("ActiveProviders");
            OnPropertyChanged("AvailableProviders");
            OnPropertyChanged("HasActive");
            OnPropertyChanged("HasAvailable");
        }

        private void AddProviderClick(object sender, RoutedEventArgs e)
        {
            var button = (Button) sender;
            // The button's Tag carries the provider; clicks whose Tag is anything else do nothing.
            if (button.Tag is not IProvider provider)
                return;

            provider.Enabled = true;
            // The list refresh is not done here; it follows only if the provider raises
            // PropertyChanged for Enabled.
            _providerManager.SaveProviders();
        }

        private void ProviderClick(object sender, MouseButtonEventArgs e)
        {
            // Only left-button presses open the configuration page.
            if (e.ChangedButton != MouseButton.Left)
                return;

            var contentControl = (ContentControl) sender;
            if (contentControl.Tag is not IProvider provider)
                return;

            _pageManager.AddPage(new TitlePanel(new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:ProviderConfigurationPage.TitlePanelTitle")),
                new ProviderConfigurationPage(provider)));
        }

        private void SearchBoxChange(object sender, TextChangedEventArgs e)
        {
            UpdateProviderLists();
        }
    }
}
