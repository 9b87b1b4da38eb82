using PelnoNor.Devices;

namespace PelnoNor.WPF.controls
{
    /// <summary>
    /// One sidebar entry: a device and its action count when the entry was built.
    /// </summary>
    public class DeviceWithActionCount
    {
        public IDevice Device { get; }
        public int ActionCount { get; }

        public DeviceWithActionCount(IDevice device, int actionCount)
        {
            Device = device;
            ActionCount = actionCount;
        }
    }
}
