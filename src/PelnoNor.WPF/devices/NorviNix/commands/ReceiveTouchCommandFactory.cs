using System;
using PelnoNor.Devices.Commands;

namespace PelnoNor.WPF.devices.NorviNix.commands
{
    /// <summary>
    /// The arguments for the ReceiveTouch command factory.
    /// Contains the button states in a 4-size boolean array.
    /// </summary>
    public class ReceiveTouchCommandArgs
    {
        public bool[] ButtonStates { get; }
        
        public ReceiveTouchCommandArgs(bool button1, bool button2, bool button3, bool button4)
        {
            ButtonStates = new bool[]{button1, button2, button3, button4};
        }
    }
    
    /// <summary>
    /// The factory used to parse a button press or release report for a NorviNix.
    /// </summary>
    public class ReceiveTouchCommandFactory : ReceivableCommandFactory<ReceiveTouchCommandArgs>
    {
        protected override Action<ReceiveTouchCommandArgs> Action { get; }

        public ReceiveTouchCommandFactory(Action<ReceiveTouchCommandArgs> action)
        {
            Action = action;
        }

        public override bool MatchesBytes(byte[] bytes)
        {
            // Only the low four bits may be set, so values above 0x0F are not treated as touches.
            return bytes.Length == 9 && bytes[0] == 0x00 && bytes[1] == 0x83 && bytes[2] <= 0x0F;
        }

        public override void ProcessBytes(byte[] bytes)
        {
            byte buttonByte = bytes[2];
            
            // Bit 3 (value 8) is peeled off first, then bit 2, bit 1 and bit 0. For example, 0x05
            // gives bit3 false, bit2 true, bit1 false, bit0 true.
            bool bit3 = (buttonByte / 8) != 0;
            buttonByte = (byte)(buttonByte % 8);

            bool bit2 = (buttonByte / 4) != 0;
            buttonByte = (byte)(buttonByte % 4);

            bool bit1 = (buttonByte / 2) != 0;
            bool bit0 = (buttonByte % 2) != 0;
            
            // The order is reversed, so ButtonStates[0] is bit 0 and ButtonStates[3] is bit 3. For
            // 0x05 that gives true, false, true, false.
            Action.Invoke(new ReceiveTouchCommandArgs(bit0, bit1, bit2, bit3));
        }
    }
}
