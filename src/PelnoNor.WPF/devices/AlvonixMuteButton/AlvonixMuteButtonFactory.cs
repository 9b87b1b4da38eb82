/*
 * Identifies the Alvonix mute button among connected HID devices and builds device objects for it.
 * MatchesDevice filters on vendor ID, product ID and friendly name. CreateDevice wraps a matched
 * HidDevice, and CreateDisabled builds the same device class without one. The factory creates one
 * interaction manager when it is constructed and returns that instance from its property.
 */
using HidSharp;
using PelnoNor.Devices;
using PelnoNor.Devices.Interaction;
using PelnoNor.WPF.devices.AlvonixMuteButton.interaction;

namespace PelnoNor.WPF.devices.AlvonixMuteButton
{
    public class AlvonixMuteButtonFactory : DeviceFactory
    {
        public override string UniqueString { get; } = "CLLWFVL320000B805UEY26F2D";

        public override int VendorId { get; } = 0x4D8;
        public override int ProductId { get; } = 0xF372;
        public override string Name { get; } = "Mute button";

        public override bool MatchesDevice(HidDevice hidDevice)
        {
            // Vendor and product IDs alone are not enough: the friendly name must also be exactly
            // "ALVONIX MUTE".
            return hidDevice.VendorID == VendorId && hidDevice.ProductID == ProductId &&
                   hidDevice.GetFriendlyName() == "ALVONIX MUTE";
        }

        public override IDevice CreateDevice(HidDevice hidDevice)
        {
            return new AlvonixMuteButton(this, hidDevice);
        }

        public override IDevice CreateDisabled()
        {
            // Passes null as the HID device, so this instance keeps a reference to the factory but
            // to no hardware handle.
            return new AlvonixMuteButton(this, null);
        }

        public override IInteractionManager InteractionManager { get; } = new AlvonixMuteButtonInteractionManager();
    }
}
