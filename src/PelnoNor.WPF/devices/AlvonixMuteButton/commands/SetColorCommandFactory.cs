/*
 * Turns SetColorCommandArgs into a nine-byte frame of 0x00 0x01, target, red, green, blue and
 * three zeros, and writes it to the constructor's device.
 */
using PelnoNor.Devices;
using PelnoNor.Devices.Commands;
using PelnoNor.Devices.Exceptions;
using PelnoNor.WPF.utils;
using System;
using System.Threading.Tasks;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.commands
{
    public class SetColorCommandFactory : SendableCommandFactory
    {
        protected override IDevice Device { get; }

        public SetColorCommandFactory(IDevice device)
        {
            Device = device;
        }

        public override Task ProcessCommand(Object args)
        {
            // Null or another type throws CommandArgumentException, so no write happens.
            if (!(args is SetColorCommandArgs arguments))
                throw new CommandArgumentException();

            var data = new[]
            {
                (byte) 0x00,
                (byte) 0x01,
                arguments.Target,
                arguments.Color.R,
                arguments.Color.G,
                arguments.Color.B,
                (byte) 0x00,
                (byte) 0x00,
                (byte) 0x00
            };

            // The write task is returned unawaited for the caller to await.
            return Device.WriteAsync(data);
        }
    }
}
