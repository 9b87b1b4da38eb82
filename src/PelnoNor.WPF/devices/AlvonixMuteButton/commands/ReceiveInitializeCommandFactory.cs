/*
 * Recognizes a nine-byte frame starting 0x00 0x00 0x01 and runs the constructor's callback without
 * passing any frame data.
 */
using PelnoNor.Devices.Commands;
using System;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.commands
{
    public class ReceiveInitializeCommandFactory : ReceivableCommandFactory
    {
        protected override Action Action { get; }

        public ReceiveInitializeCommandFactory(Action action)
        {
            Action = action;
        }

        public override Boolean MatchesBytes(Byte[] bytes)
        {
            // Length is tested first, so shorter arrays are rejected before indexing.
            return bytes.Length == 9 && bytes[0] == 0x00 && bytes[1] == 0x00 && bytes[2] == 0x01;
        }

        public override void ProcessBytes(Byte[] bytes)
        {
            Action();
        }
    }
}
