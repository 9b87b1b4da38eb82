/*
 * Provides a sample icon and a disabled device as fixed properties, each created once per
 * instance.
 */
using PelnoNor.Devices;
using PelnoNor.Devices.UI;
using PelnoNor.WPF.devices.NorviNix;
using PelnoNor.WPF.devices.NorviNix.ui.icons;

namespace PelnoNor.WPF.design
{
    public class DevicePageDesign
    {
        public DeviceIcon DeviceIcon { get; } = new NorviNixIcon();

        public IDevice Device { get; } = new NorviNixFactory().CreateDisabled();
    }
}
