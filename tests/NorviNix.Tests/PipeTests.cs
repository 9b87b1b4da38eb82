using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using AlvonixTray;
using PelnoNor.WPF.providers.AlvonixProvider.utils;
using PelnoNor.WPF.utils;
using Xunit;

namespace NorviNix.Tests
{
    public class PipeTests
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Each later start of the app reaches the running one, which keeps listening.
        /// </summary>
        [Fact]
        public void SecondStartAsksTheFirstToOpen()
        {
            var pipeName = "NorviNix.Tests." + Guid.NewGuid().ToString("N");
            var requests = new SemaphoreSlim(0);
            var server = new SingleInstancePipeServer();
            server.OpenApplicationRequested += (s, e) => requests.Release();
            server.ListenToInstanceCalls(pipeName);

            new SingleInstancePipeClient().CallOpenApplication(pipeName);
            Assert.True(requests.Wait(Timeout));

            // The event is raised before the answered pipe closes. On Windows a caller in that
            // moment waits for the next pipe; on Linux it may reach the closing one, so the
            // test waits as a real second start would.
            Thread.Sleep(500);
            new SingleInstancePipeClient().CallOpenApplication(pipeName);
            Assert.True(requests.Wait(Timeout));
        }

        /// <summary>
        /// With no running copy the call gives up after its timeout instead of throwing.
        /// </summary>
        [Fact]
        public void SecondStartWithNoFirstDoesNotThrow()
        {
            new SingleInstancePipeClient().CallOpenApplication("NorviNix.Tests." + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// The Alvonix provider's client connects once the tray application is there, in the
        /// background; what it writes before that is dropped, what it writes after arrives.
        /// </summary>
        [Fact]
        public async Task AlvonixClientReachesTheTrayOnceItRuns()
        {
            var client = new PipeClient();
            Assert.False(client.Connected());
            await client.WriteLineAsync("COLOR 1 2 3");

            var lines = new List<string>();
            var received = new SemaphoreSlim(0);
            var tray = new TrayPipeServer();
            tray.LineReceived += line =>
            {
                lock (lines)
                {
                    lines.Add(line);
                }

                received.Release();
            };
            using var stop = new CancellationTokenSource();
            var serving = tray.RunAsync(stop.Token);
            try
            {
                var watch = Stopwatch.StartNew();
                while (!client.Connected() && watch.Elapsed < Timeout)
                {
                    await Task.Delay(20);
                }

                Assert.True(client.Connected());
                await client.WriteLineAsync("COLOR 255 0 0");
                Assert.True(await received.WaitAsync(Timeout));
                await Task.Delay(200);
                lock (lines)
                {
                    Assert.Equal(new[] { "COLOR 255 0 0" }, lines);
                }
            }
            finally
            {
                stop.Cancel();
                await serving;
            }
        }
    }
}
