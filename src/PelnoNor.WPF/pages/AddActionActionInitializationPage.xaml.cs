using System.Linq;
using System.Windows;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.WPF.controls;

namespace PelnoNor.WPF.pages
{
    /// <summary>
    /// Sets up a new action before it is bound to the trigger: run the edited settings, or save
    /// them and add the action.
    /// </summary>
    public partial class AddActionActionInitializationPage : DisposableUserControl
    {
        private readonly PageManager _pageManager = PageManager.Instance;
        private readonly TriggerManager _triggerManager = TriggerManager.Instance;
        private readonly DeviceManager _deviceManager = DeviceManager.Instance;
        private readonly TriggerPath _triggerPath;

        /// <summary>
        /// Set once the action is handed to the trigger manager, which owns it from then on.
        /// </summary>
        private bool _added;

        public IAction Action { get; }

        public AddActionActionInitializationPage(TriggerPath triggerPath, IAction action)
        {
            _triggerPath = triggerPath;
            Action = action;
            InitializeComponent();
        }

        private void OnExecuteClick(object sender, RoutedEventArgs e)
        {
            // The trigger's device, or null when it is not connected.
            var device = _deviceManager.ConnectedDevices.FirstOrDefault(d => d.UniqueString == _triggerPath.DeviceUniqueString);
            Action.ExecuteUnsaved(device);
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            Action.SaveSettings();
            _triggerManager.AddAction(_triggerPath, Action);
            _added = true;
            // Back past the action and provider selection pages to the trigger list.
            _pageManager.SetPreviousPage();
            _pageManager.SetPreviousPage();
            _pageManager.SetPreviousPage();
        }

        protected override void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            // An action that was never added belongs to nobody else.
            if (disposing && !_added)
            {
                Action.Dispose();
            }

            Disposed = true;
        }
    }
}
