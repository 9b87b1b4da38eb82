using System.Threading.Tasks;
using PelnoNor.Devices;
using PelnoNor.Devices.Commands;
using PelnoNor.Devices.Exceptions;

namespace PelnoNor.WPF.devices.NorviNix.commands
{
    /// <summary>
    /// The command arguments for the SetSectorSettings command factory.
    /// Contains the sector settings bytes in a 4-byte array.
    /// </summary>
    public class SetSectorSettingsCommandArgs
    {
        /// <summary>
        /// One byte per sector: buzzer type in the low two bits, vibration type in the bits above.
        /// </summary>
        public byte[] SectorSettings { get; }

        public SetSectorSettingsCommandArgs(byte[] sectorSettings)
        {
            SectorSettings = sectorSettings;
        }
    }
    
    /// <summary>
    /// The factory used to construct a SetSectorSetting command for a NorviNix.
    /// </summary>
    public class SetSectorSettingsCommandFactory : SendableCommandFactory
    {
        protected override IDevice Device { get; }
        
        public SetSectorSettingsCommandFactory(IDevice device)
        {
            Device = device;
        }

        public override Task ProcessCommand(object args)
        {
            if (!(args is SetSectorSettingsCommandArgs arguments))
                throw new CommandArgumentException();

            // Command 0x50 carries the four sector bytes in positions 2 to 5, in the same layout
            // the 0x60 report is read with. SectorSettings must hold at least four bytes, or the
            // indexing throws.
            byte[] bytes = new byte[]
            {
                0x00, 0x50, arguments.SectorSettings[0], arguments.SectorSettings[1], arguments.SectorSettings[2], arguments.SectorSettings[3], 0x00, 0x00, 0x00
            };
            
            return Device.WriteAsync(bytes);
        }
    }
}
