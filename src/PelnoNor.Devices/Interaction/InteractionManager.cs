using System.Collections.Generic;
using PelnoNor.Localization;

namespace PelnoNor.Devices.Interaction
{
    public abstract class InteractionManager : IInteractionManager
    {
        public abstract string UniqueString { get; }

        public abstract List<IInteractionProvider> Providers { get; }

        public abstract LocalizableString Name { get; }
    }
}
