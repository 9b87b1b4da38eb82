namespace PelnoNor.Devices.Commands
{
    /// <summary>
    /// What a device's read loop needs of a receivable command factory, with or without
    /// arguments: every report goes to each factory whose MatchesBytes is true.
    /// </summary>
    public interface IReceivableCommandFactory
    {
        bool MatchesBytes(byte[] bytes);

        void ProcessBytes(byte[] bytes);
    }
}
