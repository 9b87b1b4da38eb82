/*
 * Builds a nine-byte frame of 0x00, 0x80 and seven zeros and writes it to the constructor's
 * device; the argument type only gates the call, since RequestSerialCommandArgs carries no data.
 */
using PelnoNor.Devices;
using PelnoNor.Devices.Commands;
using PelnoNor.Devices.Exceptions;
using System.Threading.Tasks;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.commands
{
    public class RequestSerialCommandArgs
    {
        public RequestSerialCommandArgs()
        {
        }
    }

    public class RequestSerialCommandFactory : SendableCommandFactory
    {
        protected override IDevice Device { get; }

        public RequestSerialCommandFactory(IDevice device)
        {
            Device = device;
        }

        public override Task ProcessCommand(object args)
        {
            // A null or any other argument type fails the is test and throws
            // CommandArgumentException before anything is written.
            if (!(args is RequestSerialCommandArgs))
                throw new CommandArgumentException();

            var data = new[]
            {
                (byte) 0x00,
                (byte) 0x80,
                (byte) 0x00,
                (byte) 0x00,
                (byte) 0x00,
                (byte) 0x00,
                (byte) 0x00,
                (byte) 0x00,
                (byte) 0x00
            };

            return Device.WriteAsync(data);
        }
    }
}
