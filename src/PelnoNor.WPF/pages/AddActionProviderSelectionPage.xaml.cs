/*
 * Lists the enabled providers for adding an action and opens the factory selection page for the
 * one that is left-clicked. It subscribes to PropertyChanged on every provider from
 * ProviderManager. It rebuilds the Providers collection whenever a provider's Enabled changes, so
 * disabled providers drop out of the list and re-enabled ones return. A click reads the provider
 * from the control's Tag and pushes an AddActionActionSelectionPage titled with the trigger's
 * name, passing the trigger path and trigger along.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.WPF.controls;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.pages
{
    public partial class AddActionProviderSelectionPage
    {
        public ProviderManager ProviderManager { get; } = WPF.ProviderManager.Instance;

        public ObservableCollection<ActionProviderWithIcon> Providers { get; } =
            new ObservableCollection<ActionProviderWithIcon>();

        private readonly PageManager _pageManager = PageManager.Instance;
        private readonly ITrigger _trigger;
        private readonly TriggerPath _triggerPath;

        public AddActionProviderSelectionPage(TriggerPath triggerPath, ITrigger trigger)
        {
            _triggerPath = triggerPath;
            _trigger = trigger;

            foreach (var provider in ProviderManager.Providers)
            {
                // Subscribes to all providers, not only the enabled ones, so a provider switched
                // on later is still noticed.
                provider.PropertyChanged += OnProviderPropertyChanged;
            }

            UpdateProviderList();

            InitializeComponent();
        }

        private void OnProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored, because only Enabled affects which providers are
            // listed.
            if (e.PropertyName != "Enabled")
            {
                return;
            }

            UpdateProviderList();
        }

        private void UpdateProviderList()
        {
            // Rebuilds from scratch: clears the collection, then re-adds each enabled provider in
            // ProviderManager order, each with its own icon copy.
            Providers.Clear();
            foreach (var provider in ProviderManager.Providers)
            {
                if (!provider.Enabled)
                {
                    continue;
                }

                Providers.Add(new ActionProviderWithIcon(provider, provider.Icon?.Copy()));
            }
        }

        private void OnProviderClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            // A Tag that is not an IProvider makes the click do nothing.
            var provider = ((ContentControl)sender).Tag as IProvider;

            if (provider == null)
            {
                return;
            }

            _pageManager.AddPage(new TitlePanel(
                //Translators:[AddActionProviderSelectionPage][TitlePanel.TitleFormat]
                new LocalizableString(new LocExtension(
                    $"{Assembly.GetExecutingAssembly().GetName().Name}:localization.AlvonixLoc:AddAction.TitlePanelFormat")),
                new List<LocalizableString> { _trigger.Name },
                new AddActionActionSelectionPage(_triggerPath, _trigger, provider), true));
        }
    }
}
