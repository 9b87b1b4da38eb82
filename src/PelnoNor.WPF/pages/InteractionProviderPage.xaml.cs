/*
 * Lists each trigger of one interaction provider on one device together with the actions that the
 * shared TriggerManager stores for it, and opens pages to configure an action or add one. The
 * constructor fills TriggerActionLists before InitializeComponent runs. It then subscribes to the
 * manager's collection, so any change there rebuilds the whole list. Click handlers read the
 * clicked control's Tag to find the action or trigger, and push a titled page through the shared
 * PageManager. Dispose removes the subscription.
 */
using System.Windows.Input;
using PelnoNor.Devices;
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.WPF.controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.pages {
    /// <summary>
    /// When the manager holds an entry for the trigger, ActionList is that same collection object,
    /// so the view follows its items as they change.
    /// </summary>
    public class TriggerActionList {
        public ITrigger Trigger { get; }

        public ObservableCollection<IAction> ActionList { get; }

        public TriggerActionList(ITrigger trigger, ObservableCollection<IAction> actionList) {
            Trigger = trigger;
            ActionList = actionList;
        }
    }

    /// <summary>
    /// Interaction logic for InteractionProviderPage.xaml
    /// </summary>
    public partial class InteractionProviderPage : DisposableUserControl {
        private readonly IDevice _device;
        private readonly IInteractionProvider _interactionProvider;
        public ObservableCollection<TriggerActionList> TriggerActionLists { get; } = new ObservableCollection<TriggerActionList>();

        private readonly PageManager _pageManager = PageManager.Instance;
        private readonly TriggerManager _triggerManager = TriggerManager.Instance;

        public InteractionProviderPage(IDevice device, IInteractionProvider interactionProvider) {
            _device = device;
            _interactionProvider = interactionProvider;

            UpdateTriggerList();
            _triggerManager.TriggerActionLists.CollectionChanged += TriggerListChanged;

            InitializeComponent();
        }

        private void TriggerListChanged(object sender, NotifyCollectionChangedEventArgs e) {
            UpdateTriggerList();
        }

        /// <summary>
        /// Rebuilds the list from scratch instead of patching it, so a single change in the manager
        /// re-reads every trigger.
        /// </summary>
        private void UpdateTriggerList() {
            TriggerActionLists.Clear();
            foreach (var trigger in _interactionProvider.Triggers) {
                var triggerPath = new TriggerPath(_device.UniqueString, _interactionProvider.UniqueString, trigger.UniqueString);
                // A stored entry is found by comparing its device, provider and trigger strings
                // one by one against the path built from this page's device, provider and trigger.
                var actionList = _triggerManager.TriggerActionLists.FirstOrDefault(pair =>
                    pair.Key.DeviceUniqueString == triggerPath.DeviceUniqueString &&
                    pair.Key.ProviderUniqueString == triggerPath.ProviderUniqueString &&
                    pair.Key.TriggerUniqueString == triggerPath.TriggerUniqueString).Value;

                // A trigger with no stored entry is shown with a fresh empty collection; this
                // collection is not added to the manager here.
                if (actionList == null) {
                    actionList = new ObservableCollection<IAction>();
                }

                TriggerActionLists.Add(new TriggerActionList(trigger, actionList));
            }
        }

        /// <summary>
        /// Reacts only to the left button, and only when the sender's Tag holds an IAction.
        /// </summary>
        private void OnActionClick(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton != MouseButton.Left) {
                return;
            }

            if (!(((ContentControl) sender).Tag is IAction action)) {
                return;
            }

            // The "{0} - {1}" format fills in the provider name and then the action name, for
            // example "Provider - Action".
            _pageManager.AddPage(new TitlePanel(new LocalizableString("{0} - {1}"), new List<LocalizableString> { _interactionProvider.Name, action.Name },
                new ActionConfigurationPage(action)));
        }

        private void OnAddActionClick(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton != MouseButton.Left) {
                return;
            }

            // The Tag must hold the ITrigger that the new action will be attached to.
            if (!(((ContentControl) sender).Tag is ITrigger trigger)) {
                return;
            }

            // The TriggerPath passed on identifies the device, provider and trigger, so the
            // selection page knows where to store the new action.
            _pageManager.AddPage(new TitlePanel(new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:AddAction.TitlePanelFormat")),
                new List<LocalizableString> { trigger.Name }, new AddActionProviderSelectionPage(new TriggerPath(_device.UniqueString, _interactionProvider.UniqueString, trigger.UniqueString), trigger)));
        }

        /// <summary>
        /// Repeated calls do nothing. Without the unsubscribe, the singleton manager's event would
        /// keep referencing this page and keep rebuilding its list.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (Disposed) {
                return;
            }

            if (disposing) {
                _triggerManager.TriggerActionLists.CollectionChanged -= TriggerListChanged;
            }

            Disposed = true;
        }
    }
}
