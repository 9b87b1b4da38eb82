using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using HidSharp;
using log4net;
using PelnoNor.Devices.Commands;
using PelnoNor.Devices.Interaction;
using PelnoNor.Devices.UI;

namespace PelnoNor.Devices
{
    /// <summary>
    /// Base of every device. A subclass registers its command factories in its constructor:
    /// receivable ones in ReceivableCommandFactories, sendable ones in SendableCommandFactories
    /// under the name SendCommand is called with. Connect opens the HID stream, starts a
    /// background thread that hands each report to every receivable factory whose MatchesBytes is
    /// true, then calls Initialize.
    /// </summary>
    public abstract class Device : IDevice
    {
        private static readonly ILog Log = LogManager.GetLogger("Device");

        private HidStream _stream;
        private string _name;

        protected bool Disposed;

        /// <summary>
        /// Null for a disabled device.
        /// </summary>
        protected HidDevice HidDevice { get; }

        protected List<IReceivableCommandFactory> ReceivableCommandFactories { get; } = new List<IReceivableCommandFactory>();

        protected Dictionary<string, SendableCommandFactory> SendableCommandFactories { get; } = new Dictionary<string, SendableCommandFactory>();

        public event PropertyChangedEventHandler PropertyChanged;

        public string UniqueString { get; set; }

        public string Name
        {
            get => _name;
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public bool Disabled => HidDevice == null;

        public DeviceFactory Factory { get; }

        public IInteractionManager InteractionManager => Factory.InteractionManager;

        public abstract DeviceIcon Icon { get; }

        public abstract UserControl Settings { get; }

        /// <param name="factory">The factory of the device's product.</param>
        /// <param name="hidDevice">The plugged-in HID device, or null for a disabled device.</param>
        protected Device(DeviceFactory factory, HidDevice hidDevice)
        {
            Factory = factory;
            HidDevice = hidDevice;
            _name = factory.Name;
            UniqueString = hidDevice?.GetSerialNumber();
        }

        public abstract string GetSettings();

        public abstract bool LoadSettings(string settings);

        public abstract void SaveSettings();

        public abstract void RestoreSaved();

        public abstract void RestoreDefaults();

        public void Connect()
        {
            _stream = HidDevice.Open();
            _stream.ReadTimeout = Timeout.Infinite;

            var readThread = new Thread(ReadLoop)
            {
                IsBackground = true,
                Name = $"{Factory.Name} {UniqueString} reader"
            };
            readThread.Start();

            Initialize();
        }

        /// <summary>
        /// Runs once the stream is open and reports are being read, e.g. to request the device's
        /// state or send it its settings.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Gives one report to every receivable command factory that matches it.
        /// </summary>
        protected virtual void ProcessReport(byte[] report)
        {
            foreach (var factory in ReceivableCommandFactories)
            {
                if (factory.MatchesBytes(report))
                {
                    factory.ProcessBytes(report);
                }
            }
        }

        private void ReadLoop()
        {
            var buffer = new byte[HidDevice.GetMaxInputReportLength()];
            try
            {
                while (true)
                {
                    var count = _stream.Read(buffer, 0, buffer.Length);
                    var report = new byte[count];
                    Array.Copy(buffer, report, count);
                    ProcessReport(report);
                }
            }
            catch (IOException e)
            {
                // The device was unplugged or the stream closed.
                Log.Info($"Stopped reading from device {UniqueString}: {e.Message}");
            }
            catch (ObjectDisposedException)
            {
                Log.Info($"Stopped reading from device {UniqueString}: stream closed.");
            }
        }

        public bool HasCommand(string commandName)
        {
            return SendableCommandFactories.ContainsKey(commandName);
        }

        public Task SendCommand(string commandName, object args)
        {
            return SendableCommandFactories[commandName].ProcessCommand(args);
        }

        /// <summary>
        /// A device that is disabled or not connected writes nothing. The report is written
        /// before the call returns (the exit black-out must not wait on the thread pool); a
        /// failed write is handed back in the returned task.
        /// </summary>
        public Task WriteAsync(byte[] bytes)
        {
            if (_stream == null)
            {
                return Task.CompletedTask;
            }

            try
            {
                _stream.Write(bytes, 0, bytes.Length);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(disposing: true);
        }

        /// <summary>
        /// Closes the stream, which ends the read loop. Only the first call does anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                _stream?.Dispose();
            }

            Disposed = true;
        }
    }
}
