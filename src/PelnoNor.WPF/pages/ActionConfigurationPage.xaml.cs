using System.Linq;
using System.Windows;
using PelnoNor.Providers.Actions;
using PelnoNor.WPF.controls;

namespace PelnoNor.WPF.pages
{
    /// <summary>
    /// Edits one action that is already bound to a trigger: run the edited settings, save them,
    /// or delete the action.
    /// </summary>
    public partial class ActionConfigurationPage : DisposableUserControl
    {
        private readonly PageManager _pageManager = PageManager.Instance;
        private readonly TriggerManager _triggerManager = TriggerManager.Instance;
        private readonly DeviceManager _deviceManager = DeviceManager.Instance;

        public IAction Action { get; }

        public ActionConfigurationPage(IAction action)
        {
            Action = action;
            InitializeComponent();
        }

        private void OnExecuteClick(object sender, RoutedEventArgs e)
        {
            // The device of the action's trigger, or null when that device is not connected.
            var deviceUniqueString = _triggerManager.GetActionTriggerPath(Action)?.DeviceUniqueString;
            var device = _deviceManager.ConnectedDevices.FirstOrDefault(d => d.UniqueString == deviceUniqueString);
            Action.ExecuteUnsaved(device);
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            Action.SaveSettings();
            // The config holds each action's settings string, so it is rewritten.
            _triggerManager.SaveTriggers();
            _pageManager.SetPreviousPage();
        }

        private void OnDeleteClick(object sender, RoutedEventArgs e)
        {
            // RemoveAction also disposes the action.
            _triggerManager.RemoveAction(_triggerManager.GetActionTriggerPath(Action), Action);
            _pageManager.SetPreviousPage();
        }

        protected override void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            // Edits left unsaved when the page closes are dropped, so the action's small display
            // and the next visit show the saved settings that Execute uses.
            if (disposing)
            {
                Action.RestoreSaved();
            }

            Disposed = true;
        }
    }
}
