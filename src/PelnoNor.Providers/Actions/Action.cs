using System;
using System.Windows.Controls;
using PelnoNor.Devices;
using PelnoNor.Localization;
using PelnoNor.Providers.UI;

namespace PelnoNor.Providers.Actions
{
    public abstract class Action : IAction
    {
        protected bool Disposed;

        public abstract UserControl Settings { get; }

        public abstract IActionFactory Factory { get; }

        public abstract IProvider Provider { get; }

        public abstract LocalizableString Name { get; }

        public abstract LocalizableString Description { get; }

        public abstract ProviderIcon ProviderIcon { get; }

        public virtual bool HasSmallDisplay => true;

        public virtual UserControl SmallDisplay => null;

        public abstract string GetSettings();

        public abstract bool Execute(IDevice device);

        public abstract bool ExecuteUnsaved(IDevice device);

        public abstract void SaveSettings();

        public abstract void RestoreSaved();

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

        ~Action() => Dispose(disposing: false);
    }
}
