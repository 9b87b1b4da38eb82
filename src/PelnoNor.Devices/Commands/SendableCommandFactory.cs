using System.Threading.Tasks;

namespace PelnoNor.Devices.Commands
{
    /// <summary>
    /// Builds one kind of report from its arguments and writes it to Device. A device registers
    /// its factories under a name, which IDevice.SendCommand looks up.
    /// </summary>
    public abstract class SendableCommandFactory
    {
        protected abstract IDevice Device { get; }

        /// <summary>
        /// Throws CommandArgumentException when args are not of the expected type.
        /// </summary>
        public abstract Task ProcessCommand(object args);
    }
}
