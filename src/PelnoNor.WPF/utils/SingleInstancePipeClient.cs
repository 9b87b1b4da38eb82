using System;
using System.IO;
using System.IO.Pipes;
using log4net;

namespace PelnoNor.WPF.utils
{
    /// <summary>
    /// Used by a second copy of the app to ask the running one, through its
    /// SingleInstancePipeServer, to show its window.
    /// </summary>
    public class SingleInstancePipeClient
    {
        private static readonly ILog Log = LogManager.GetLogger("SingleInstancePipeClient");

        /// <summary>
        /// How long to wait for the running copy to accept the call.
        /// </summary>
        private const int ConnectTimeoutMilliseconds = 3000;

        public void CallOpenApplication(string pipeName)
        {
            try
            {
                using var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out);
                client.Connect(ConnectTimeoutMilliseconds);
                using var writer = new StreamWriter(client);
                writer.WriteLine(SingleInstancePipeServer.OpenApplicationMessage);
                writer.Flush();
            }
            catch (Exception e) when (e is TimeoutException || e is IOException)
            {
                Log.Error($"Could not reach the running instance on pipe {pipeName}.", e);
            }
        }
    }
}
