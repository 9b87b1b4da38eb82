/*
 * Supplies a fixed device list for design data, holding one disabled device built by
 * NorviNixFactory.
 */
using System.Collections.ObjectModel;
using PelnoNor.Devices;
using PelnoNor.WPF.devices.NorviNix;

#pragma warning disable CS8618

namespace PelnoNor.WPF.design
{
    public class DesignDeviceManager
    {
        public ObservableCollection<IDevice> ConnectedDevices { get; } = new()
        {
            new NorviNixFactory().CreateDisabled(),
        };
    }
}
