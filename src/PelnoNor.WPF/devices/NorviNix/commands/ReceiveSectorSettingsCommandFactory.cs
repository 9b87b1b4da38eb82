using System;
using System.Linq;
using PelnoNor.Devices.Commands;

namespace PelnoNor.WPF.devices.NorviNix.commands
{
    /// <summary>
    /// The arguments for the ReceiveSectorSettings command factory.
    /// Contains an array of buzzer types and an array of vibration types for each sector.
    /// </summary>
    public class ReceiveSectorSettingsCommandArgs
    {
        public int[] BuzzerTypes { get; }
        public int[] VibrationTypes { get; }

        public ReceiveSectorSettingsCommandArgs(int[] buzzerTypes, int[] vibrationTypes)
        {
            BuzzerTypes = buzzerTypes;
            VibrationTypes = vibrationTypes;
        }
    }


    /// <summary>
    /// The factory used to parse a sector settings report for a NorviNix.
    /// </summary>
    public class ReceiveSectorSettingsCommandFactory : ReceivableCommandFactory<ReceiveSectorSettingsCommandArgs>
    {
        protected override Action<ReceiveSectorSettingsCommandArgs> Action { get; }

        public ReceiveSectorSettingsCommandFactory(Action<ReceiveSectorSettingsCommandArgs> action)
        {
            Action = action;
        }

        public override bool MatchesBytes(byte[] bytes)
        {
            // This matches on the command byte 0x60 alone, the same code the sector settings
            // request sends.
            return bytes.Length == 9 && bytes[0] == 0x00 && bytes[1] == 0x60;
        }

        public override void ProcessBytes(byte[] bytes)
        {
            // Bytes 2 to 5 hold one settings byte per sector, four sectors in all.
            byte[] settings = {bytes[2], bytes[3], bytes[4], bytes[5]};

            // Get the buzzer types from the settings.
            int[] buzzerTypes = settings.Select(b => b & 0x03).ToArray();
            
            // Get the vibration types from the settings.
            int[] vibrationTypes = settings.Select(b => b >> 2).ToArray();
            
            Action.Invoke(new ReceiveSectorSettingsCommandArgs(buzzerTypes, vibrationTypes));
        }
    }
}
