using System;

namespace PelnoNor.Devices.Exceptions
{
    /// <summary>
    /// Thrown by a sendable command factory handed arguments of the wrong type.
    /// </summary>
    public class CommandArgumentException : Exception
    {
        public CommandArgumentException()
        {
        }
    }
}
