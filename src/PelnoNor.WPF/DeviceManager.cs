using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using HidSharp;
using log4net;
using PelnoNor.Devices;
using PelnoNor.WPF.devices.AlvonixMuteButton;
using PelnoNor.WPF.devices.NorviNix;

namespace PelnoNor.WPF
{
    /// <summary>
    /// Knows every device: the plugged-in ones (ConnectedDevices) and the ones seen before that
    /// are away (DisconnectedDevices, disabled devices made from the config). Both collections
    /// are only changed on the UI thread.
    /// </summary>
    public class DeviceManager
    {
        private static readonly ILog Log = LogManager.GetLogger("DeviceManager");

        public static DeviceManager Instance => LazyInstance.Value;

        private readonly ConfigManager _configManager = ConfigManager.Instance;

        private readonly List<DeviceFactory> _deviceFactories = new List<DeviceFactory>
        {
            new NorviNixFactory(),
            new AlvonixMuteButtonFactory()
        };

        /// <summary>
        /// The HID device path each connected device was opened from, to tell when it is gone.
        /// </summary>
        private readonly Dictionary<IDevice, string> _devicePaths = new Dictionary<IDevice, string>();

        public ObservableCollection<IDevice> ConnectedDevices { get; } = new ObservableCollection<IDevice>();

        public ObservableCollection<IDevice> DisconnectedDevices { get; } = new ObservableCollection<IDevice>();

        /// <summary>
        /// Built on the UI thread (by the main window), so the first scan runs there too.
        /// </summary>
        public DeviceManager()
        {
            LoadKnownDevices();

            DeviceList.Local.Changed += OnDeviceListChanged;
            UpdateDevices();
        }

        /// <summary>
        /// Null when no factory has this unique string.
        /// </summary>
        public DeviceFactory GetDeviceFactoryByUniqueString(string uniqueString)
        {
            return _deviceFactories.FirstOrDefault(f => f.UniqueString == uniqueString);
        }

        private void LoadKnownDevices()
        {
            foreach (var deviceTable in _configManager.ConfigModel.Devices)
            {
                var factory = GetDeviceFactoryByUniqueString(deviceTable.FactoryUniqueString);
                if (factory == null || deviceTable.UniqueString == null)
                {
                    continue;
                }

                var device = factory.CreateDisabled();
                device.UniqueString = deviceTable.UniqueString;
                device.Name = deviceTable.Name;
                // TOML has no null, so a device without settings has no settings key.
                if (deviceTable.Settings != null)
                {
                    device.LoadSettings(deviceTable.Settings);
                }

                DisconnectedDevices.Add(device);
            }
        }

        private void OnDeviceListChanged(object sender, DeviceListChangedEventArgs e)
        {
            // HidSharp raises this on its own thread.
            Application.Current?.Dispatcher.BeginInvoke(new Action(UpdateDevices));
        }

        private void UpdateDevices()
        {
            var hidDevices = DeviceList.Local.GetHidDevices().ToList();

            foreach (var device in ConnectedDevices.ToList())
            {
                if (hidDevices.All(h => h.DevicePath != _devicePaths[device]))
                {
                    OnDeviceRemoved(device);
                }
            }

            foreach (var hidDevice in hidDevices)
            {
                if (_devicePaths.ContainsValue(hidDevice.DevicePath))
                {
                    continue;
                }

                var factory = _deviceFactories.FirstOrDefault(f => f.MatchesDevice(hidDevice));
                if (factory != null)
                {
                    OnDeviceAdded(factory, hidDevice);
                }
            }
        }

        private void OnDeviceAdded(DeviceFactory factory, HidDevice hidDevice)
        {
            IDevice device = null;
            IDevice knownDevice;
            try
            {
                device = factory.CreateDevice(hidDevice);
                // A device seen before keeps its name and settings; they are set before Connect,
                // which sends the settings to the device.
                knownDevice = DisconnectedDevices.FirstOrDefault(d => d.UniqueString == device.UniqueString);
                if (knownDevice != null)
                {
                    device.Name = knownDevice.Name;
                    device.LoadSettings(knownDevice.GetSettings());
                }

                device.Connect();
            }
            catch (IOException e)
            {
                // Tried again on the next change of the device list.
                Log.Error($"Could not open HID device {hidDevice.DevicePath}.", e);
                device?.Dispose();
                return;
            }

            _devicePaths[device] = hidDevice.DevicePath;
            // The connected device is added before the disabled one leaves, so a view showing the
            // device finds it again by its unique string.
            ConnectedDevices.Add(device);
            if (knownDevice != null)
            {
                DisconnectedDevices.Remove(knownDevice);
                knownDevice.Dispose();
            }

            SaveDevices();
            Log.Info($"Device {device.UniqueString} ({factory.Name}) connected.");
        }

        private void OnDeviceRemoved(IDevice device)
        {
            var disabledDevice = device.Factory.CreateDisabled();
            disabledDevice.UniqueString = device.UniqueString;
            disabledDevice.Name = device.Name;
            disabledDevice.LoadSettings(device.GetSettings());

            DisconnectedDevices.Add(disabledDevice);
            ConnectedDevices.Remove(device);
            _devicePaths.Remove(device);
            device.Dispose();
            Log.Info($"Device {device.UniqueString} disconnected.");
        }

        /// <summary>
        /// Drops the device with all its actions. A device that is plugged in comes back at once
        /// as a new device, with the default name and settings.
        /// </summary>
        public void ForgetDevice(IDevice device)
        {
            TriggerManager.Instance.RemoveActionsByDevice(device);

            ConnectedDevices.Remove(device);
            DisconnectedDevices.Remove(device);
            _devicePaths.Remove(device);
            device.Dispose();
            SaveDevices();

            UpdateDevices();
        }

        /// <summary>
        /// Writes every known device, connected or not, with its name and saved settings.
        /// </summary>
        public void SaveDevices()
        {
            _configManager.ConfigModel.Devices = ConnectedDevices.Concat(DisconnectedDevices)
                .Select(d => new DeviceTable
                {
                    FactoryUniqueString = d.Factory.UniqueString,
                    UniqueString = d.UniqueString,
                    Name = d.Name,
                    Settings = d.GetSettings()
                }).ToList();
            _configManager.SaveConfig();
        }

        private static readonly Lazy<DeviceManager> LazyInstance = new Lazy<DeviceManager>(() => new DeviceManager());
    }
}
