/*
 * Immutable holder pairing a device with an action count and an icon, each set once by the
 * constructor and exposed only through read-only properties.
 */
using PelnoNor.Devices;
using PelnoNor.Devices.UI;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.controls;

namespace PelnoNor.WPF.pages {
    public class DeviceWithActionCountAndIcon {
        public IDevice Device { get; }

        public int ActionCount { get; }

        public DeviceIcon Icon { get; }

        public DeviceWithActionCountAndIcon(IDevice device, int actionCount, DeviceIcon icon) {
            Device = device;
            ActionCount = actionCount;
            Icon = icon;
        }
    }
}
