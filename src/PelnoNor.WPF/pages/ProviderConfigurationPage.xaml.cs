/*
 * Shows one provider's settings and toggles whether it is enabled. The icon is copied when the
 * provider has one and is null otherwise. Each toggle flips Enabled and immediately saves all
 * providers.
 */
using System.Windows.Input;
using PelnoNor.Providers;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.controls;
using System.Windows;

namespace PelnoNor.WPF.pages {
    /// <summary>
    /// Interaction logic for ProviderConfigurationPage.xaml
    /// </summary>
    public partial class ProviderConfigurationPage : DisposableUserControl {
        public IProvider Provider { get; }

        public ProviderIcon ProviderIcon { get; }

        public ProviderConfigurationPage(IProvider provider) {
            Provider = provider;
            ProviderIcon = Provider.Icon?.Copy();
            InitializeComponent();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this is set even though it is
        /// declared after the constructor.
        /// </summary>
        private readonly ProviderManager _providerManager = ProviderManager.Instance;

        /// <summary>
        /// Unlike the interaction page's handlers, this handler does not check which mouse button
        /// was pressed.
        /// </summary>
        private void ToggleActivity(object sender, MouseButtonEventArgs e) {
            Provider.Enabled = !Provider.Enabled;
            _providerManager.SaveProviders();
        }
    }
}
