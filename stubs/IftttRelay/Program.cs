// Stand-in for the IFTTT relay server and its sign-in service (see RelayServer.cs). Listens on
// http://127.0.0.1:5780/ unless told otherwise and prints each trigger that fires to standard
// output, one per line: "<time> <id> <e-mail>". Status goes to standard error. Stops on Ctrl+C.
//   --prefix URI              address to listen on (the app reads it from NORVINIX_IFTTT_RELAY)
//   --token-lifetime SECONDS  how long an access token is valid (default 3600)
using System;
using System.Threading;

namespace IftttRelay
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = RelayServer.DefaultPrefix;
            var tokenLifetime = TimeSpan.FromHours(1);
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--prefix":
                        prefix = args[i + 1].EndsWith("/") ? args[i + 1] : args[i + 1] + "/";
                        break;
                    case "--token-lifetime":
                        tokenLifetime = TimeSpan.FromSeconds(int.Parse(args[i + 1]));
                        break;
                }
            }

            var server = new RelayServer(prefix, tokenLifetime);
            server.TriggerFired += fired => Console.Out.WriteLine($"{fired.FiredAt:O} {fired.Id} {fired.Email}");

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
