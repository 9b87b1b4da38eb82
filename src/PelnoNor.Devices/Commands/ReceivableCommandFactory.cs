using System;

namespace PelnoNor.Devices.Commands
{
    /// <summary>
    /// Recognises one kind of report and calls Action, which takes no arguments.
    /// </summary>
    public abstract class ReceivableCommandFactory : IReceivableCommandFactory
    {
        protected abstract Action Action { get; }

        public abstract bool MatchesBytes(byte[] bytes);

        public abstract void ProcessBytes(byte[] bytes);
    }

    /// <summary>
    /// Recognises one kind of report and calls Action with the arguments parsed from it.
    /// </summary>
    public abstract class ReceivableCommandFactory<T> : IReceivableCommandFactory
    {
        protected abstract Action<T> Action { get; }

        public abstract bool MatchesBytes(byte[] bytes);

        public abstract void ProcessBytes(byte[] bytes);
    }
}
