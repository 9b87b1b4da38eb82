// Stand-in for the IFTTT relay server and its sign-in service (see RelayServer.cs). Listens on the
// address the app reads from NORVINIX_IFTTT_RELAY (http://127.0.0.1:5780/ when it is not set) and
// prints each trigger that fires to standard output, one per line: "<time> <id> <e-mail>". Status
// goes to standard error. Stops on Ctrl+C.
using System;
using System.Threading;

namespace IftttRelay
{
    public static class Program
    {
        public static void Main()
        {
            var prefix = Environment.GetEnvironmentVariable("NORVINIX_IFTTT_RELAY");
            if (string.IsNullOrWhiteSpace(prefix))
            {
                prefix = "http://127.0.0.1:5780/";
            }

            prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            var server = new RelayServer(prefix, TimeSpan.FromHours(1));
            server.TriggerFired += fired => Console.Out.WriteLine($"{DateTime.Now:O} {fired.Id} {fired.Email}");

            using var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped.Set();
            };

            server.Start();
            Console.Error.WriteLine($"IFTTT relay stand-in listening on {prefix}; Ctrl+C stops.");
            stopped.Wait();
            server.Stop();
        }
    }
}
