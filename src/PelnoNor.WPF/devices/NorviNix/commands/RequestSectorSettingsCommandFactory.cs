using System.Threading.Tasks;
using PelnoNor.Devices;
using PelnoNor.Devices.Commands;

namespace PelnoNor.WPF.devices.NorviNix.commands
{
    /// <summary>
    /// The factory used to construct a sector settings request command for a NorviNix.
    /// </summary>
    public class RequestSectorSettingsCommandFactory : SendableCommandFactory
    {
        protected override IDevice Device { get; }
        
        public RequestSectorSettingsCommandFactory(IDevice device)
        {
            Device = device;
        }

        public override Task ProcessCommand(object args)
        {
            // The arguments are ignored, so this accepts anything, including null, and always
            // sends the fixed 0x60 request.
            byte[] bytes = new byte[] {0x00, 0x60, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
            return Device.WriteAsync(bytes);
        }
    }
}
