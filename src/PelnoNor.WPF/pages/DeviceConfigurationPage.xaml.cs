using System.Windows;
using PelnoNor.Devices;
using PelnoNor.WPF.controls;

namespace PelnoNor.WPF.pages
{
    /// <summary>
    /// Edits a device's name and its own settings; it can also forget the device.
    /// </summary>
    public partial class DeviceConfigurationPage : DisposableUserControl
    {
        private readonly PageManager _pageManager = PageManager.Instance;
        private readonly DeviceManager _deviceManager = DeviceManager.Instance;

        public IDevice Device { get; }

        /// <summary>
        /// The name being edited; it becomes the device's name on save.
        /// </summary>
        public string DeviceName { get; set; }

        public DeviceConfigurationPage(IDevice device)
        {
            Device = device;
            DeviceName = device.Name;
            // Edits left unsaved on an earlier visit are dropped, so the view starts from the
            // saved settings.
            Device.RestoreSaved();
            InitializeComponent();
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            Device.Name = DeviceName;
            Device.SaveSettings();
            _deviceManager.SaveDevices();
            _pageManager.SetPreviousPage();
        }

        /// <summary>
        /// Only the edited settings go back to the defaults; Save keeps them.
        /// </summary>
        private void OnRestoreDefaultsClick(object sender, RoutedEventArgs e)
        {
            Device.RestoreDefaults();
        }

        private void OnDeleteClick(object sender, RoutedEventArgs e)
        {
            _deviceManager.ForgetDevice(Device);
            _pageManager.SetPage(_pageManager.DefaultPageInstance);
        }
    }
}
