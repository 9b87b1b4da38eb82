/*
 * Exposes a DesignDeviceManager, so its one disabled sample device is reachable.
 */
namespace PelnoNor.WPF.design
{
    public class SideBarDesign
    {
        public DesignDeviceManager DeviceManager { get; } = new DesignDeviceManager();
    }
}
