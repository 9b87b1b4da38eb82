using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Controls;
using PelnoNor.Devices.Interaction;
using PelnoNor.Devices.UI;

namespace PelnoNor.Devices
{
    /// <summary>
    /// One physical device of a product, plugged in or (Disabled) only known from the config.
    /// </summary>
    public interface IDevice : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Identifies this one device in the config and in trigger paths. A plugged-in device
        /// takes it from its HID serial number; a disabled one is given the stored value.
        /// </summary>
        string UniqueString { get; set; }

        /// <summary>
        /// The name the user gave the device; it starts as the factory's Name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// True for a known device that is not plugged in: it has no HID device and sends nothing.
        /// </summary>
        bool Disabled { get; }

        DeviceIcon Icon { get; }

        DeviceFactory Factory { get; }

        IInteractionManager InteractionManager { get; }

        /// <summary>
        /// The device's settings view; it holds the values being edited and the saved ones.
        /// </summary>
        UserControl Settings { get; }

        /// <summary>
        /// The saved settings as a string for the config.
        /// </summary>
        string GetSettings();

        /// <summary>
        /// Takes back a string GetSettings gave; false when it cannot be read.
        /// </summary>
        bool LoadSettings(string settings);

        /// <summary>
        /// Makes the edited settings the saved ones and applies them to the device.
        /// </summary>
        void SaveSettings();

        /// <summary>
        /// Puts the edited settings back to the saved ones.
        /// </summary>
        void RestoreSaved();

        /// <summary>
        /// Puts the edited settings back to the product's defaults (saved by SaveSettings).
        /// </summary>
        void RestoreDefaults();

        /// <summary>
        /// Opens the HID stream, starts reading reports and runs the device's initialisation.
        /// </summary>
        void Connect();

        bool HasCommand(string commandName);

        /// <summary>
        /// Hands args to the sendable command factory registered under commandName.
        /// </summary>
        Task SendCommand(string commandName, object args);

        /// <summary>
        /// Writes one report (report ID first) to the device.
        /// </summary>
        Task WriteAsync(byte[] bytes);
    }
}
