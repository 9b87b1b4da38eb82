/*
 * Recognizes a nine-byte frame starting 0x00 0x80 0x1E, reads bytes 3 to 8 as one big-endian
 * number and passes it to the constructor's callback.
 */
using PelnoNor.Devices.Commands;
using System;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.commands
{
    public class ReceiveSerialCommandArgs
    {
        public UInt64 Id { get; }

        public ReceiveSerialCommandArgs(UInt64 id)
        {
            Id = id;
        }
    }

    public class ReceiveSerialCommandFactory : ReceivableCommandFactory<ReceiveSerialCommandArgs>
    {
        protected override Action<ReceiveSerialCommandArgs> Action { get; }

        public ReceiveSerialCommandFactory(Action<ReceiveSerialCommandArgs> action)
        {
            Action = action;
        }

        public override Boolean MatchesBytes(Byte[] bytes)
        {
            return bytes.Length == 9 && bytes[0] == 0x00 && bytes[1] == 0x80 && bytes[2] == 0x1E;
        }

        public override void ProcessBytes(Byte[] bytes)
        {
            // Copies the six trailing bytes so the loop derives each shift from their count.
            var serialId = new[]
            {
                bytes[3],
                bytes[4],
                bytes[5],
                bytes[6],
                bytes[7],
                bytes[8],
            };

            UInt64 id = 0x00;

            for (Int32 i = 0; i < serialId.Length; i++)
            {
                // Byte i shifts left by (5 - i) * 8 bits, so bytes 01 02 03 04 05 06 give
                // 0x010203040506; the value never exceeds 48 bits.
                id |= (UInt64) serialId[i] << ((serialId.Length - 1 - i) * 8);
            }

            Action(new ReceiveSerialCommandArgs(id));
        }
    }
}
