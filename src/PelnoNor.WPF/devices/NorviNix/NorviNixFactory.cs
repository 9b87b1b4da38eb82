using HidSharp;
using PelnoNor.Devices;
using PelnoNor.Devices.Interaction;
using PelnoNor.WPF.devices.NorviNix.interaction;

namespace PelnoNor.WPF.devices.NorviNix
{
    public class NorviNixFactory : DeviceFactory
    {
        public override string UniqueString { get; } = "CLLWFUZ8A0000A805KQ2N7X4M";

        /// <summary>
        /// The vendor ID is the one the mute button uses; the product ID is assumed (see the README).
        /// </summary>
        public override int VendorId { get; } = 0x4D8;
        public override int ProductId { get; } = 0xF373;
        public override string Name { get; } = "NorviNix";

        public override IDevice CreateDevice(HidDevice hidDevice)
        {
            return new NorviNix(this, hidDevice);
        }

        public override IDevice CreateDisabled()
        {
            // The disabled instance has no HID device, so it is created with null.
            return new NorviNix(this, null);
        }

        public override IInteractionManager InteractionManager { get; } = new NorviNixInteractionManager();
    }
}
