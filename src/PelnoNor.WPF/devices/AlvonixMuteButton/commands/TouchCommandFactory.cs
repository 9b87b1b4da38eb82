/*
 * Recognizes a nine-byte frame 0x00 0x83, a third byte, then six zeros, and passes the
 * constructor's callback a TouchCommandArgs set true when that third byte is nonzero.
 */
using PelnoNor.Devices.Commands;
using System;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.commands
{
    public class TouchCommandArgs
    {
        public Boolean ButtonState { get; }

        public TouchCommandArgs(Boolean button)
        {
            ButtonState = button;
        }
    }

    public class TouchCommandFactory : ReceivableCommandFactory<TouchCommandArgs>
    {
        protected override Action<TouchCommandArgs> Action { get; }

        public TouchCommandFactory(Action<TouchCommandArgs> action)
        {
            Action = action;
        }

        public override Boolean MatchesBytes(Byte[] bytes)
        {
            // The third byte must be 0x0F or less; any nonzero tail byte rejects the frame.
            return bytes.Length == 9 && bytes[0] == 0x00 && bytes[1] == 0x83 && bytes[2] <= 0x0F &&
                   bytes[3] == 0x00 && bytes[4] == 0x00 && bytes[5] == 0x00 && bytes[6] == 0x00 &&
                   bytes[7] == 0x00 && bytes[8] == 0x00;
        }

        public override void ProcessBytes(Byte[] bytes)
        {
            // Any value 0x01 to 0x0F yields true; only 0x00 yields false.
            var isButtonPressed = bytes[2] != 0x00;

            Action(new TouchCommandArgs(isButtonPressed));
        }
    }
}
