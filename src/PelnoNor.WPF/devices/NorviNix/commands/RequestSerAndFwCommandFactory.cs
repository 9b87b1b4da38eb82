/*
 * Writes a 9-byte request beginning 0x00, 0x80 to the device. ReceiveSerAndFwCommandFactory
 * matches the same two leading bytes in incoming reports. The empty RequestSerAndFwCommandArgs
 * class carries no data and only serves for the type check.
 */
using System.Threading.Tasks;
using PelnoNor.Devices;
using PelnoNor.Devices.Commands;
using PelnoNor.Devices.Exceptions;

namespace PelnoNor.WPF.devices.NorviNix.commands
{
    public class RequestSerAndFwCommandArgs
    {
    }
    
    /// <summary>
    /// The factory used to construct a fw ver and serial number request for a NorviNix.
    /// </summary>
    public class RequestSerAndFwCommandFactory : SendableCommandFactory
    {
        protected override IDevice Device { get; }
        
        public RequestSerAndFwCommandFactory(IDevice device)
        {
            Device = device;
        }

        public override Task ProcessCommand(object args)
        {
            // Null or any other type fails this check and throws before anything is written.
            if (!(args is RequestSerAndFwCommandArgs))
                throw new CommandArgumentException();
            
            byte[] bytes = new byte[] {0x00, 0x80, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
            return Device.WriteAsync(bytes);
        }
    }
}
