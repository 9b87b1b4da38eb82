/*
 * Shows one device's page. It lists each of the device's interaction providers with its action
 * count, plus a total for the device, and opens the pages for configuration, providers and
 * recipes. The counts are rebuilt from the shared TriggerManager singleton whenever its trigger
 * collection or any action list in it changes. Handlers on that long-lived manager are attached in
 * the constructor and detached in Dispose, so the page must be disposed once it is no longer
 * shown.
 */
using PelnoNor.Devices;
using PelnoNor.Devices.Interaction;
using PelnoNor.Devices.UI;
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using PelnoNor.WPF.controls;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.pages
{
    /// <summary>
    /// Interaction logic for DevicePage.xaml
    /// </summary>
    public partial class DevicePage : DisposableUserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared singleton used to push or replace the displayed page.
        /// </summary>
        private readonly PageManager _pageManager = PageManager.Instance;
        /// <summary>
        /// Shared singleton; its event handlers must be removed in Dispose, or the manager keeps
        /// this page alive.
        /// </summary>
        private readonly TriggerManager _triggerManager = TriggerManager.Instance;

        /// <summary>
        /// Rebuilt as a whole by UpdateActionCounts with one entry per provider, in the order the
        /// device's InteractionManager lists them.
        /// </summary>
        public ObservableCollection<InteractionProviderWithActionCount> InteractionProvidersWithActionCounts { get; } =
            new ObservableCollection<InteractionProviderWithActionCount>();

        /// <summary>
        /// A private copy of the device icon that this page owns and disposes in Dispose. The
        /// device's own icon stays untouched.
        /// </summary>
        public DeviceIcon DeviceIcon { get; }
        public IDevice Device { get; }
        //Combined ActionCount of all Interaction Providers
        public int DeviceActionCount { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        

        public DevicePage(IDevice device)
        {
            Device = device;
            // Copy so that disposing the page frees only this page's icon and not the device's.
            DeviceIcon = device.Icon.Copy();

            // Filled before InitializeComponent so the bindings see populated counts when the XAML
            // is first loaded.
            UpdateActionCounts();
            
            //Register to event handler
            foreach (var currTriggerAction in _triggerManager.TriggerActionLists)
            {
                // Attaches to every existing action list so that adding or removing an action
                // refreshes the counts.
                currTriggerAction.Value.CollectionChanged += OnTriggerActionListChanged;
            }
            // Also watches the outer collection, because lists created later have no handler yet.
            _triggerManager.TriggerActionLists.CollectionChanged += OnTriggerListChanged;

            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Runs when trigger lists are added to or removed from the manager.
        /// </summary>
        private void OnTriggerListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var currTriggerAction in _triggerManager.TriggerActionLists)
            {
                // Removing before adding keeps exactly one subscription per list. Removing a
                // handler that was never attached does nothing, so new lists gain one handler and
                // existing lists don't get a second.
                currTriggerAction.Value.CollectionChanged -= OnTriggerActionListChanged;
                currTriggerAction.Value.CollectionChanged += OnTriggerActionListChanged;
            }

            UpdateActionCounts();
        }

        private void OnTriggerActionListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateActionCounts();
        }

        /// <summary>
        /// Clears and re-adds every entry, querying the trigger manager per provider, then takes
        /// the device total from a separate query. For a device with two providers, the collection
        /// ends with two entries.
        /// </summary>
        private void UpdateActionCounts()
        {
            InteractionProvidersWithActionCounts.Clear();
            foreach (var currInteractionProvider in Device.InteractionManager.Providers)
            {
                InteractionProvidersWithActionCounts.Add(new InteractionProviderWithActionCount(currInteractionProvider,
                    _triggerManager.GetInteractionProviderActionCount(Device, currInteractionProvider)));
            }

            // DeviceActionCount is a plain auto-property, so the explicit notification below is
            // what updates its binding. The collection notifies by itself.
            DeviceActionCount = _triggerManager.GetDeviceActionCount(Device);

            OnPropertyChanged(nameof(DeviceActionCount));
        }

        private void OnConfigureClick(object sender, RoutedEventArgs e)
        {
            // Pushes the device configuration page inside a title panel with a localized title.
            _pageManager.AddPage(new TitlePanel(new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:DeviceConfigurationPage.TitlePanelTitle")), new DeviceConfigurationPage(Device)));
        }

        private void OnInteractionProviderClick(object sender, MouseButtonEventArgs e)
        {
            // Only the left button opens a provider page. Other buttons are ignored.
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            // The clicked element's Tag must hold the provider. A null or different Tag does
            // nothing.
            if (!(((ContentControl)sender).Tag is IInteractionProvider selectedProvider))
            {
                return;
            }

            _pageManager.AddPage(new TitlePanel(selectedProvider.Name, new InteractionProviderPage(Device, selectedProvider)));
        }

        /// <summary>
        /// Guarded by Disposed, so repeat calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Disposed)
                return;

            if (disposing)
            {
                //Unregister from event handler
                foreach (var currTriggerAction in _triggerManager.TriggerActionLists)
                {
                    currTriggerAction.Value.CollectionChanged -= OnTriggerActionListChanged;
                }
                _triggerManager.TriggerActionLists.CollectionChanged -= OnTriggerListChanged;
                // Frees the icon copy made in the constructor.
                DeviceIcon.Dispose();
            }

            Disposed = true;
        }

        private void OnSaveRecipeClick(object sender, RoutedEventArgs e)
        {
            // Setting IsOpen in the initializer shows the popup right away, centred on the main
            // window.
            var popup = new SaveRecipePopup(Device)
            {
                PlacementTarget = Application.Current.MainWindow,
                Placement = PlacementMode.Center,
                IsOpen = true
            };
        }

        private void OnLoadRecipeClick(object sender, RoutedEventArgs e)
        {
            // Uses SetPage with the page manager's stored recipe panel instead of adding a new
            // page.
            _pageManager.SetPage(_pageManager.RecipePageTitlePanel);
        }
    }
}
