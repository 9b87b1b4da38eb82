using System.Collections.Generic;
using System.Windows.Controls;
using PelnoNor.Localization;

namespace PelnoNor.Devices.Interaction
{
    /// <summary>
    /// One input source of a device, such as a button, with the triggers it can fire.
    /// </summary>
    public interface IInteractionProvider
    {
        string UniqueString { get; }

        List<ITrigger> Triggers { get; }

        LocalizableString Name { get; }

        UserControl Icon { get; }
    }
}
