/*
 * Keeps the mapping between trigger paths (device, provider and trigger strings) and the actions
 * attached to them, loads it from the config model on construction and writes it back after every
 * change. TriggerActionLists groups actions per path, while ActionTriggerPaths is a reverse index
 * from each action to its path. AddAction, RemoveAction and RemoveActionsByDevice update both
 * collections before calling SaveTriggers. ExecuteActionList runs a path's actions on a background
 * task, and the count and lookup methods filter TriggerActionLists by device and provider strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using PelnoNor.Devices;
using PelnoNor.Devices.Interaction;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;

namespace PelnoNor.WPF
{
    public class TriggerManager
    {
        /// <summary>
        /// Shared instance built on first access through LazyInstance; the constructor is also
        /// public, so further instances, each loading and saving the same config, can be created.
        /// </summary>
        public static TriggerManager Instance => LazyInstance.Value;

        /// <summary>
        /// Field initializers run before the constructor body, so InitializeTriggers can already
        /// use both managers.
        /// </summary>
        private readonly ConfigManager _configManager = ConfigManager.Instance;
        private readonly ProviderManager _providerManager = ProviderManager.Instance;
        /// <summary>
        /// One entry per trigger path, holding that path's actions in execution order;
        /// InitializeTriggers and RemoveAction drop entries that would be empty.
        /// </summary>
        public ObservableCollection<KeyValuePair<TriggerPath, ObservableCollection<IAction>>> TriggerActionLists { get; } = new ObservableCollection<KeyValuePair<TriggerPath, ObservableCollection<IAction>>>();
        /// <summary>
        /// Reverse index with one pair per action instance, matched by reference, so an action's
        /// path is found without scanning every list.
        /// </summary>
        public ObservableCollection<KeyValuePair<IAction, TriggerPath>> ActionTriggerPaths { get; } = new ObservableCollection<KeyValuePair<IAction, TriggerPath>>();

        public TriggerManager()
        {
            // Loads and immediately rewrites the configured triggers, so the first access to
            // Instance also saves the config.
            InitializeTriggers();
        }

        private void InitializeTriggers()
        {
            foreach (var triggerTable in _configManager.ConfigModel.Triggers)
            {
                // Entries missing any of the three path strings are skipped, and because
                // SaveTriggers rebuilds the config from memory at the end, they disappear from the
                // saved config.
                if (triggerTable.Path?.ProviderUniqueString == null) continue;
                if (triggerTable.Path?.DeviceUniqueString == null) continue;
                if (triggerTable.Path?.TriggerUniqueString == null) continue;
                // Path strings are compared with ordinal, case-sensitive equality; a default pair
                // with null key and value means no match.
                var triggerActions = TriggerActionLists.FirstOrDefault(pair =>
                    pair.Key.DeviceUniqueString == triggerTable.Path.DeviceUniqueString &&
                    pair.Key.ProviderUniqueString == triggerTable.Path.ProviderUniqueString &&
                    pair.Key.TriggerUniqueString == triggerTable.Path.TriggerUniqueString);

                // Only the first config entry for a path is loaded; later duplicates are skipped
                // and vanish on the final save.
                if (!triggerActions.Equals(default(KeyValuePair<TriggerPath, ObservableCollection<IAction>>))) continue;
                var actionList = new ObservableCollection<IAction>();
                foreach (var actionTable in triggerTable.Actions)
                {
                    if (actionTable.ProviderUniqueString == null) continue;
                    if (actionTable.TypeUniqueString == null) continue;
                    // A null factory or a null result from CreateFromSettings skips just that
                    // action while the rest of the trigger still loads.
                    var actionFactory = _providerManager.GetActionFactoryByUniqueString(actionTable.ProviderUniqueString, actionTable.TypeUniqueString);

                    var createdAction = actionFactory?.CreateFromSettings(actionTable.Settings);
                    if (createdAction is null) continue;
                    actionList.Add(createdAction);
                    // This TriggerPath is a separate object from the list key created below;
                    // lookups compare the strings, not the objects.
                    ActionTriggerPaths.Add(new KeyValuePair<IAction, TriggerPath>(createdAction,
                        new TriggerPath(
                            triggerTable.Path.DeviceUniqueString,
                            triggerTable.Path.ProviderUniqueString,
                            triggerTable.Path.TriggerUniqueString)));
                }

                // A trigger whose actions all failed to load gets no entry, e.g. a path whose two
                // actions both have unknown types is left out and pruned from the config.
                if (actionList.Count > 0)
                {
                    TriggerActionLists.Add(new KeyValuePair<TriggerPath, ObservableCollection<IAction>>(
                        new TriggerPath(
                            triggerTable.Path.DeviceUniqueString,
                            triggerTable.Path.ProviderUniqueString,
                            triggerTable.Path.TriggerUniqueString), actionList));
                }
            }

            SaveTriggers();
        }

        /// <summary>
        /// Rebuilds the whole Triggers list from TriggerActionLists and replaces the config's list,
        /// storing each action by its provider and factory strings plus its GetSettings output,
        /// which CreateFromSettings reads on the next load.
        /// </summary>
        public void SaveTriggers()
        {
            var triggerTables = new List<TriggerTable>();
            foreach (var pair in TriggerActionLists)
            {
                var key = pair.Key;
                var actionTables = pair.Value
                    .Select(a => new ActionTable()
                    {
                        ProviderUniqueString = a.Provider.UniqueString, TypeUniqueString = a.Factory.UniqueString,
                        Settings = a.GetSettings()
                    }).ToList();

                var table = new TriggerTable()
                {
                    Path = new TriggerPathTable()
                    {
                        DeviceUniqueString = key.DeviceUniqueString,
                        ProviderUniqueString = key.ProviderUniqueString,
                        TriggerUniqueString = key.TriggerUniqueString
                    },
                    Actions = actionTables
                };
                triggerTables.Add(table);
            }


            _configManager.ConfigModel.Triggers = triggerTables;
            _configManager.SaveConfig();
        }

        public void RemoveActionsByDevice(IDevice device)
        {
            // ToList takes a snapshot because removing from TriggerActionLists while enumerating
            // the live query would throw.
            foreach (var kp in TriggerActionLists.Where(p => p.Key.DeviceUniqueString == device.UniqueString)
                .ToList())
            {
                TriggerActionLists.Remove(kp);
                foreach (var action in kp.Value)
                {
                    action.Dispose();
                    // The lookup compares references, so each disposed instance finds and removes
                    // its own reverse entry.
                    var actionKp = ActionTriggerPaths.FirstOrDefault(p => p.Key == action);
                    if (!actionKp.Equals(default(KeyValuePair<IAction, TriggerPath>)))
                        ActionTriggerPaths.Remove(actionKp);
                }
            }

            SaveTriggers();
        }

        public void AddAction(TriggerPath triggerPath, IAction action)
        {
            var foundActionList = TriggerActionLists.FirstOrDefault(pair =>
                pair.Key.DeviceUniqueString == triggerPath.DeviceUniqueString &&
                pair.Key.ProviderUniqueString == triggerPath.ProviderUniqueString &&
                pair.Key.TriggerUniqueString == triggerPath.TriggerUniqueString);
            // The reverse entry is added before the branch, so the action is indexed whether it
            // joins an existing list or starts a new one; the caller's triggerPath object is
            // stored as given.
            ActionTriggerPaths.Add(new KeyValuePair<IAction, TriggerPath>(action, triggerPath));

            var actions = foundActionList.Value;
            if (!foundActionList.Equals(default(KeyValuePair<TriggerPath, ObservableCollection<IAction>>)))
            {
                actions.Add(action);
            }
            else
            {
                // No entry for this path yet, so a new list holding just this action is created
                // with the caller's path as its key.
                actions = new ObservableCollection<IAction>() { action };
                TriggerActionLists.Add(new KeyValuePair<TriggerPath, ObservableCollection<IAction>>(triggerPath,
                    actions));
            }

            SaveTriggers();
        }

        public void RemoveAction(TriggerPath triggerPath, IAction action)
        {
            // The reverse-index entry is removed first, even when no list matches the path below.
            var actionKp = ActionTriggerPaths.FirstOrDefault(pair => pair.Key == action);
            if (!actionKp.Equals(default(KeyValuePair<IAction, TriggerPath>)))
            {
                ActionTriggerPaths.Remove(actionKp);
            }

            var foundActionList = TriggerActionLists.FirstOrDefault(pair =>
                pair.Key.DeviceUniqueString == triggerPath.DeviceUniqueString &&
                pair.Key.ProviderUniqueString == triggerPath.ProviderUniqueString &&
                pair.Key.TriggerUniqueString == triggerPath.TriggerUniqueString);
            // With no matching list the method returns here, so the action is not disposed and
            // nothing is saved.
            if (foundActionList.Equals(default(KeyValuePair<TriggerPath, ObservableCollection<IAction>>))) return;
            var actions = foundActionList.Value;
            actions.Remove(action);
            // Removing the last action drops the whole path entry, so empty triggers are never
            // saved.
            if (actions.Count == 0)
            {
                TriggerActionLists.Remove(foundActionList);
            }

            // Disposal happens only after the action has been taken out of both collections.
            action.Dispose();

            SaveTriggers();
        }

        public void ExecuteActionList(TriggerPath triggerPath, IDevice device)
        {
            var triggerActions = TriggerActionLists.FirstOrDefault(pair =>
                pair.Key.DeviceUniqueString == triggerPath.DeviceUniqueString &&
                pair.Key.ProviderUniqueString == triggerPath.ProviderUniqueString &&
                pair.Key.TriggerUniqueString == triggerPath.TriggerUniqueString);
            if (triggerActions.Equals(default(KeyValuePair<TriggerPath, ObservableCollection<IAction>>))) return;
            // A copy is run, so actions added or removed on the UI thread meanwhile do not break the
            // loop.
            var actionList = triggerActions.Value.ToList();
            // Not awaited: the call returns at once, and the actions run one after another on a
            // thread-pool thread, each starting after the previous Execute returns.
            Task.Run(() =>
            {
                foreach (var action in actionList)
                {
                    action.Execute(device);
                }
            });
        }

        public TriggerPath GetActionTriggerPath(IAction action)
        {
            var actionKp = ActionTriggerPaths.FirstOrDefault(pair => pair.Key == action);
            if (!actionKp.Equals(default(KeyValuePair<IAction, TriggerPath>)))
            {
                return actionKp.Value;
            }

            // An action missing from the reverse index, such as one already removed, yields null.
            return null;
        }
        
        /// <summary>
        /// Sums action counts over every path of this device under this provider; e.g. two matching
        /// paths with 2 and 3 actions give 5.
        /// </summary>
        public int GetInteractionProviderActionCount(IDevice device, IInteractionProvider interactionProvider)
        {
            var list = TriggerActionLists.Where(p =>
                p.Key.DeviceUniqueString == device.UniqueString &&
                p.Key.ProviderUniqueString == interactionProvider.UniqueString).ToList();
            
            if (!list.Any()) return 0;
            var total = 0;
            foreach (var pair in list)
            {
                var actions = pair.Value;
                if (actions != null) total += actions.Count;
            }

            return total;
        }
        
        /// <summary>
        /// Same sum as above, but across all providers of the device.
        /// </summary>
        public int GetDeviceActionCount(IDevice device)
        {
            var list = TriggerActionLists.Where(p =>
                p.Key.DeviceUniqueString == device.UniqueString).ToList();
            
            if (!list.Any()) return 0;
            var total = 0;
            foreach (var pair in list)
            {
                var actions = pair.Value;
                if (actions != null) total += actions.Count;
            }

            return total;
        }
        
        /// <summary>
        /// Returns a new list of the matching pairs, but the action collections inside are the live
        /// ones, so editing them changes the manager's state without saving.
        /// </summary>
        public List<KeyValuePair<TriggerPath, ObservableCollection<IAction>>> GetDeviceActions(IDevice device)
        {
            var list = TriggerActionLists.Where(p =>
                p.Key.DeviceUniqueString == device.UniqueString).ToList();
            
            if (list.Any()) return list;
            return new List<KeyValuePair<TriggerPath, ObservableCollection<IAction>>>();
        }

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode runs the constructor once, on the first
        /// read of Instance, even when several threads read it together.
        /// </summary>
        private static readonly Lazy<TriggerManager>
            LazyInstance = new Lazy<TriggerManager>(() => new TriggerManager());
    }
}
