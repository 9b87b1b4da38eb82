// Stand-in for the Alvonix light's tray application, which cannot be had here. It serves the
// named pipe the app's providers/AlvonixProvider/utils/PipeClient.cs connects to
// ("SmartToAlvonixPipe") and hands on each line a client writes, such as "COLOR 255 0 0". It
// drives no light.
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace AlvonixTray
{
    public class TrayPipeServer
    {
        public const string PipeName = "SmartToAlvonixPipe";

        /// <summary>
        /// Raised with each line a client writes, on a pool thread.
        /// </summary>
        public event Action<string> LineReceived;

        /// <summary>
        /// Serves the pipe until the token is cancelled; every client that connects is read in
        /// its own task while the next server instance waits.
        /// </summary>
        public async Task RunAsync(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                var server = new NamedPipeServerStream(PipeName, PipeDirection.InOut,
                    NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                try
                {
                    await server.WaitForConnectionAsync(cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    server.Dispose();
                    break;
                }

                _ = Task.Run(() => ReadClient(server, cancellationToken));
            }
        }

        private async Task ReadClient(NamedPipeServerStream server, CancellationToken cancellationToken)
        {
            using (server)
            using (var reader = new StreamReader(server))
            {
                try
                {
                    string line;
                    while ((line = await reader.ReadLineAsync(cancellationToken)) != null)
                    {
                        LineReceived?.Invoke(line);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (IOException)
                {
                    // The client went away mid-line.
                }
            }
        }
    }
}
