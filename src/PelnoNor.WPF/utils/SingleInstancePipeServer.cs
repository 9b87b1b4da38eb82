using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using log4net;

namespace PelnoNor.WPF.utils
{
    /// <summary>
    /// Listens on a named pipe for a second copy of the app, which asks this one to show its
    /// window and then exits.
    /// </summary>
    public class SingleInstancePipeServer
    {
        private static readonly ILog Log = LogManager.GetLogger("SingleInstancePipeServer");

        /// <summary>
        /// The line SingleInstancePipeClient sends.
        /// </summary>
        internal const string OpenApplicationMessage = "OpenApplication";

        /// <summary>
        /// Raised on a pool thread each time another copy asks to open the application.
        /// </summary>
        public event EventHandler OpenApplicationRequested;

        /// <summary>
        /// Returns at once; the calls are answered one after another in the background for as long
        /// as the process runs.
        /// </summary>
        public void ListenToInstanceCalls(string pipeName)
        {
            Task.Run(() => Listen(pipeName));
        }

        private async Task Listen(string pipeName)
        {
            while (true)
            {
                NamedPipeServerStream server;
                try
                {
                    server = new NamedPipeServerStream(pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                }
                catch (IOException e)
                {
                    Log.Error($"Could not listen on pipe {pipeName}.", e);
                    return;
                }

                using (server)
                {
                    try
                    {
                        await server.WaitForConnectionAsync();
                        using var reader = new StreamReader(server);
                        var message = await reader.ReadLineAsync();
                        if (message == OpenApplicationMessage)
                        {
                            OpenApplicationRequested?.Invoke(this, EventArgs.Empty);
                        }
                    }
                    catch (IOException e)
                    {
                        // A caller that went away early; the next one gets a new pipe.
                        Log.Warn($"Instance call on pipe {pipeName} failed.", e);
                    }
                }
            }
        }
    }
}
