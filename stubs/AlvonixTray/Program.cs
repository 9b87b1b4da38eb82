// Stand-in for the Alvonix light's tray application (see TrayPipeServer.cs): serves the
// "SmartToAlvonixPipe" named pipe and prints each line it receives to standard output, one per
// line. Status goes to standard error. Stops on Ctrl+C.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AlvonixTray
{
    public static class Program
    {
        public static async Task Main()
        {
            using var cancellation = new CancellationTokenSource();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                cancellation.Cancel();
            };

            var server = new TrayPipeServer();
            server.LineReceived += line => Console.Out.WriteLine(line);

            Console.Error.WriteLine($"Serving pipe {TrayPipeServer.PipeName}; Ctrl+C stops.");
            await server.RunAsync(cancellation.Token);
        }
    }
}
