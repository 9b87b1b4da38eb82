/*
 * Recognises a 9-byte report that starts with 0x00, 0x80 and reads a firmware number and a 48-bit
 * identifier from it. It passes both to the callback given at construction. MatchesBytes has to
 * accept the array before ProcessBytes runs, because ProcessBytes reads up to index 8 without
 * checking the length.
 */
using System;
using PelnoNor.Devices.Commands;

namespace PelnoNor.WPF.devices.NorviNix.commands
{
    /// <summary>
    /// The arguments for the ReceiveSerAndFW command factory.
    /// </summary>
    public class ReceiveSerAndFwCommandArgs
    {
        public int FirmwareNumber { get; }
        public ulong Id { get; }
        
        public ReceiveSerAndFwCommandArgs(int firmwareNumber, ulong id)
        {
            FirmwareNumber = firmwareNumber;
            Id = id;
        }
    }
    
    /// <summary>
    /// The factory used to parse an identify with serial number report for a NorviNix.
    /// </summary>
    public class ReceiveSerAndFwCommandFactory: ReceivableCommandFactory<ReceiveSerAndFwCommandArgs>
    {
        protected override Action<ReceiveSerAndFwCommandArgs> Action { get; }
        
        public ReceiveSerAndFwCommandFactory(Action<ReceiveSerAndFwCommandArgs> action)
        {
            Action = action;
        }
        
        public override bool MatchesBytes(byte[] bytes)
        {
            return bytes.Length == 9 && bytes[0] == 0x00 && bytes[1] == 0x80;
        }
        
        public override void ProcessBytes(byte[] bytes)
        {
            // Reads one byte, so the firmware number is always 0–255 after it is widened to int.
            byte firmwareNumber = bytes[2];

            byte[] idBytes = {bytes[3], bytes[4], bytes[5], bytes[6], bytes[7], bytes[8]};

            ulong id = 0;
            // Builds a big-endian value: the first byte goes to bits 40–47 and the last to bits
            // 0–7. For example, bytes 01 02 03 04 05 06 give 0x010203040506.
            for (int i = 0; i < idBytes.Length; i++)
            {
                // The cast to ulong must happen before the shift. A byte shifted on its own is
                // promoted to int, and C# masks an int's shift count to five bits, so shifts of 32
                // and 40 would wrap and lose the top two bytes.
                id |= ((ulong)idBytes[i]) << (8 * (idBytes.Length - 1 - i));
            }
            
            Action.Invoke(new ReceiveSerAndFwCommandArgs(firmwareNumber, id));
        }
    }
}
