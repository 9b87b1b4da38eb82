using HidSharp;
using PelnoNor.Devices.Interaction;

namespace PelnoNor.Devices
{
    /// <summary>
    /// Describes one product: which HID devices are of it and how to make an IDevice for one.
    /// Its UniqueString is the product's, which recipes name as ProductUniqueString.
    /// </summary>
    public abstract class DeviceFactory
    {
        public abstract string UniqueString { get; }

        public abstract int VendorId { get; }

        public abstract int ProductId { get; }

        /// <summary>
        /// The default name of the product, which a new device starts with.
        /// </summary>
        public abstract string Name { get; }

        public abstract IInteractionManager InteractionManager { get; }

        /// <summary>
        /// By default a HID device matches on vendor and product ID alone.
        /// </summary>
        public virtual bool MatchesDevice(HidDevice hidDevice)
        {
            return hidDevice.VendorID == VendorId && hidDevice.ProductID == ProductId;
        }

        /// <summary>
        /// A device for a plugged-in HID device; the caller then calls Connect on it.
        /// </summary>
        public abstract IDevice CreateDevice(HidDevice hidDevice);

        /// <summary>
        /// A device with no HID device, standing for a known device that is not plugged in.
        /// </summary>
        public abstract IDevice CreateDisabled();
    }
}
