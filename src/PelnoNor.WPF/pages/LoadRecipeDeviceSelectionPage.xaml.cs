/*
 * Offers the devices that match a recipe's product, both connected and disconnected, for loading
 * that recipe. The list is rebuilt whenever either of the device manager's collections changes.
 * Each entry carries its own icon copy, which this page disposes when the entry is replaced or the
 * page is disposed. Clicking a device clears that device's actions in the trigger manager, then
 * recreates every action the recipe stores against that device's triggers. After that it switches
 * to the device's page.
 */
using PelnoNor.Devices;
using PelnoNor.Providers;
using PelnoNor.Recipes;
using PelnoNor.WPF.controls;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelnoNor.WPF.pages
{
    /// <summary>
    /// Interaction Logic for Load Recipe Device Selection Page
    /// </summary>
    public partial class LoadRecipeDeviceSelectionPage : DisposableUserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Recipe being loaded. Its ProductUniqueString filters the devices, and its trigger action
        /// lists supply the actions.
        /// </summary>
        private readonly IRecipe _recipe;
        private readonly PageManager _pageManager = PageManager.Instance;
        private readonly DeviceManager _deviceManager = DeviceManager.Instance;
        private readonly TriggerManager _triggerManager = TriggerManager.Instance;
        private readonly ProviderManager _providerManager = ProviderManager.Instance;

        /// <summary>
        /// Replaced by a new list on each refresh rather than changed in place, so it notifies
        /// through PropertyChanged.
        /// </summary>
        public List<DeviceWithActionCountAndIcon> DevicesWithIconsAndActionCount { get; private set; } = new List<DeviceWithActionCountAndIcon>();
        public bool HasDevice { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        

        public LoadRecipeDeviceSelectionPage(IRecipe recipe)
        {
            _recipe = recipe;
            // Filled before InitializeComponent so the first binding pass sees the devices.
            UpdateDeviceList();

            _deviceManager.ConnectedDevices.CollectionChanged += OnConnectedDevicesChanged;
            _deviceManager.DisconnectedDevices.CollectionChanged += OnDisconnectedDevicesChanged;

            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnConnectedDevicesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDeviceList();
        }

        private void OnDisconnectedDevicesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDeviceList();
        }

        /// <summary>
        /// Keeps the old entries so their icons can be freed after the new list is in place.
        /// </summary>
        private void UpdateDeviceList()
        {
            var old = new List<DeviceWithActionCountAndIcon>(DevicesWithIconsAndActionCount);
            // Connected devices come first, then disconnected ones, filtered to the recipe's
            // product. For example, two matching connected devices and one matching disconnected
            // device give three entries, and HasDevice becomes true. With no match, the list is
            // empty and HasDevice is false.
            DevicesWithIconsAndActionCount = _deviceManager.ConnectedDevices.Concat(_deviceManager.DisconnectedDevices)
                .Where(d => d.Factory.UniqueString == _recipe.ProductUniqueString)
                .Select(d => new DeviceWithActionCountAndIcon(d, _triggerManager.GetDeviceActionCount(d), d.Icon.Copy())).ToList();

            HasDevice = DevicesWithIconsAndActionCount.Any();

            OnPropertyChanged(nameof(DevicesWithIconsAndActionCount));
            OnPropertyChanged(nameof(HasDevice));

            // Icons are disposed only after the notifications, so the view has moved to the new
            // entries first.
            foreach (var currOld in old)
            {
                currOld.Icon.Dispose();
            }
        }

        private void OnDeviceClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            // Ignores clicks whose Tag doesn't hold a device.
            if (!(((ContentControl)sender).Tag is IDevice selectedDevice))
            {
                return;
            }

            // Existing actions on the chosen device are removed first, so loading replaces them
            // instead of adding to them.
            _triggerManager.RemoveActionsByDevice(selectedDevice);
            foreach (var currActionList in _recipe.TriggerActionLists)
            {
                // Keeps the recipe's provider and trigger identifiers but targets the selected
                // device. This lets a recipe be applied to any device of the same product.
                var triggerPath =
                    new TriggerPath(selectedDevice.UniqueString, currActionList.Item1.ProviderUniqueString,
                        currActionList.Item1.TriggerUniqueString);

                foreach (var currAction in currActionList.Item2)
                {
                    if (currAction == null)
                    {
                        continue;
                    }

                    // Skips the action when no factory matches its provider and action strings, or
                    // when the factory returns null from the stored settings.
                    var action = _providerManager.GetActionFactoryByUniqueString(currAction.ProviderUniqueString, currAction.UniqueString)
                        ?.CreateFromSettings(currAction.Settings);
                    if (action == null)
                    {
                        continue;
                    }

                    _triggerManager.AddAction(triggerPath, action);
                }
            }

            // Switches to the device page once all actions are added, so its counts include the
            // loaded recipe.
            _pageManager.SetPage(new DevicePage(selectedDevice));
        }

        /// <summary>
        /// Guarded by Disposed. Detaches from the singleton device manager and frees the icon
        /// copies held by the current list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Disposed)
                return;

            if (disposing)
            {
                _deviceManager.ConnectedDevices.CollectionChanged -= OnConnectedDevicesChanged;
                _deviceManager.DisconnectedDevices.CollectionChanged -= OnDisconnectedDevicesChanged;
                foreach (var currDevice in DevicesWithIconsAndActionCount)
                {
                    currDevice.Icon.Dispose();
                }
            }
            Disposed = true;
        }
    }
}
