/*
 * Immutable holders for the recipe page, pairing an interaction provider with those of its
 * triggers that have recipe actions, and each trigger with its resolved action factories and their
 * icons.
 */
using PelnoNor.Devices.Interaction;

using System.Collections.Generic;

namespace PelnoNor.WPF.pages
{
    public class InteractionProviderWithTriggerAndActions
    {
        public IInteractionProvider InteractionProvider { get; }
        public List<TriggerWithActionList> TriggersWithActionLists { get; }
        /// <summary>
        /// HasTriggerWithAction and ActionCount are not computed here: the caller passes them in,
        /// and the recipe page derives them from the list it passes alongside.
        /// </summary>
        public bool HasTriggerWithAction { get; }
        public int ActionCount { get; }

        public InteractionProviderWithTriggerAndActions(IInteractionProvider interactionProvider, List<TriggerWithActionList> triggersWithActionLists, bool hasTriggerWithAction, int actionCount)
        {
            InteractionProvider = interactionProvider;
            TriggersWithActionLists = triggersWithActionLists;
            HasTriggerWithAction = hasTriggerWithAction;
            ActionCount = actionCount;
        }
    }

    public class TriggerWithActionList
    {
        public ITrigger Trigger { get; }
        public List<ActionFactoryWithIcon> Actions { get; }

        public TriggerWithActionList(ITrigger trigger, List<ActionFactoryWithIcon> actions)
        {
            Trigger = trigger;
            Actions = actions;
        }
    }
}
