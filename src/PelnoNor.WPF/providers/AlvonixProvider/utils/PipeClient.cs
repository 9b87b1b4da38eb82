using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace PelnoNor.WPF.providers.AlvonixProvider.utils
{
    /// <summary>
    /// Client end of the local pipe to the light's tray application; connects in the background and
    /// drops writes while unconnected.
    /// </summary>
    public class PipeClient
    {
        private readonly NamedPipeClientStream _clientStream;
        private readonly StreamReader _streamReader;
        private readonly StreamWriter _streamWriter;
        /// <summary>
        /// Static, so the lock is shared by every PipeClient and writes from concurrent actions
        /// never interleave on a line.
        /// </summary>
        private static readonly SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(1, 1);
        
        public PipeClient()
        {
            // Asynchronous mode is required for the awaited connect, read and write calls to run
            // without blocking a thread.
            _clientStream = new NamedPipeClientStream(".", "SmartToAlvonixPipe", PipeDirection.InOut, PipeOptions.Asynchronous);
            _streamReader = new StreamReader(_clientStream);
            _streamWriter = new StreamWriter(_clientStream);
            // Connecting runs in the background so creating the provider never waits for the tray
            // application to start.
            Task.Run(async () =>
            {
                await RunClient();
            });
        }
        
        /// <summary>
        /// Connects to the PipeServer and starts reading from it
        /// </summary>
        private async Task RunClient()
        {
            try
            { 
                // Waits with no timeout until the server pipe appears; any failure ends the client
                // and it does not reconnect.
                await _clientStream.ConnectAsync();
                await ReceiveData();
            }
            catch (Exception e)
            {
                // ignored
            }
        }

        /// <summary>
        /// Reads data from the server
        /// </summary>
        private async Task ReceiveData()
        {
            // Lines from the server are read and discarded; reading keeps going until the pipe
            // disconnects.
            do
            {
                await _streamReader.ReadLineAsync();
            } while (_clientStream.IsConnected);
        }

        /// <summary>
        /// Sends a message to the Alvonix Application
        /// </summary>
        /// <param name="data">Message to send</param>
        public async Task WriteLineAsync(string data)
        {
            // Messages sent before the connection is made, or after it drops, are silently
            // discarded.
            if(!_clientStream.IsConnected) return;
            await SemaphoreSlim.WaitAsync();
            try
            {
                await _streamWriter.WriteLineAsync(data);
                await _streamWriter.FlushAsync();
            }
            catch (Exception e)
            {
                // ignored
            }
            // Released after the catch, so a failed write never leaves the lock held.
            SemaphoreSlim.Release();
        }

        public bool Connected()
        {
            return _clientStream.IsConnected;
        }
    }
}
