using System;
using PelnoNor.Devices.Commands;

namespace PelnoNor.WPF.devices.NorviNix.commands
{
    /// <summary>
    /// The factory used to parse a 'device initialized' report for a Norvinix.
    /// </summary>
    public class ReceiveInitializeCommandFactory: ReceivableCommandFactory
    {
        protected override Action Action { get; }

        public ReceiveInitializeCommandFactory(Action action)
        {
            Action = action;
        }

        public override bool MatchesBytes(byte[] bytes)
        {
            // Only a 9-byte report starting 00 00 01 counts as the start-up notice; the remaining
            // six bytes are ignored.
            return bytes.Length == 9 && bytes[0] == 0x00 && bytes[1] == 0x00 && bytes[2] == 0x01 ;
        }

        public override void ProcessBytes(byte[] bytes)
        {
            Action.Invoke();
        }
    }
}
