using System;
using System.Windows.Controls;

namespace PelnoNor.Devices.UI
{
    /// <summary>
    /// The picture of a device. A WPF element has only one parent, so every place that shows the
    /// icon takes its own Copy and disposes it when done.
    /// </summary>
    public abstract class DeviceIcon : UserControl, IDisposable
    {
        protected bool Disposed;

        public abstract DeviceIcon Copy();

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(disposing: true);
        }

        /// <summary>
        /// Only the first call does anything; later calls, including the finalizer's, return early.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            Disposed = true;
        }

        ~DeviceIcon() => Dispose(disposing: false);
    }
}
