/*
 * Turns SetColorCommandArgs into a 9-byte report and writes it to the device. Byte 1 is 0x01, byte
 * 2 is the target, bytes 3–5 hold red, green and blue, and the last three bytes are zero.
 */
using System.Threading.Tasks;
using PelnoNor.Devices;
using PelnoNor.Devices.Commands;
using PelnoNor.Devices.Exceptions;
using PelnoNor.WPF.utils;

namespace PelnoNor.WPF.devices.NorviNix.commands
{
    /// <summary>
    /// The factory used to construct a SetColor command for a NorviNix.
    /// </summary>
    public class SetColorCommandFactory : SendableCommandFactory
    {
        protected override IDevice Device { get; }

        public SetColorCommandFactory(IDevice device)
        {
            Device = device;
        }

        public override Task ProcessCommand(object args)
        {
            // Null or any other argument type throws here, before a write.
            if (!(args is SetColorCommandArgs arguments))
                throw new CommandArgumentException();

            // For example, target 2 with colour (255, 128, 0) gives 00 01 02 FF 80 00 00 00 00.
            byte[] bytes = new byte[]
            {
                0x00, 0x01, arguments.Target, arguments.Color.R, arguments.Color.G, arguments.Color.B, 0x00, 0x00, 0x00
            };
            
            return Device.WriteAsync(bytes);
        }
    }
}
