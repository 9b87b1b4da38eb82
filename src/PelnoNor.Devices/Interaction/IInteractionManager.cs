using System.Collections.Generic;
using PelnoNor.Localization;

namespace PelnoNor.Devices.Interaction
{
    /// <summary>
    /// Groups the interaction providers of one kind of device.
    /// </summary>
    public interface IInteractionManager
    {
        string UniqueString { get; }

        List<IInteractionProvider> Providers { get; }

        LocalizableString Name { get; }
    }
}
