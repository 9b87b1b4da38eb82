/*
 * Holds an interaction provider together with a count of actions, both read-only and fixed when
 * constructed.
 */
using PelnoNor.Devices.Interaction;

namespace PelnoNor.WPF.pages
{
    public class InteractionProviderWithActionCount
    {
        public IInteractionProvider InteractionProvider { get; }
        public int ActionCount { get; }

        public InteractionProviderWithActionCount(IInteractionProvider interactionProvider, int actionCount)
        {
            InteractionProvider = interactionProvider;
            ActionCount = actionCount;
        }
    }
}
