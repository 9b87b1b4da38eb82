/*
 * Base for user controls that need explicit cleanup: Disposed is set once, later calls return
 * early, and subclasses override Dispose(bool) to release their own resources.
 */
using System;
using System.Windows.Controls;

namespace PelnoNor.WPF.controls {
  public abstract class DisposableUserControl : UserControl, IDisposable {
    protected bool Disposed;

    public void Dispose() {
      GC.SuppressFinalize(this);
      Dispose(disposing: true);
    }

    protected virtual void Dispose(bool disposing) {
      if (Disposed) {
        return;
      }

      Disposed = true;
    }

    ~DisposableUserControl() => Dispose(disposing: false);
  }
}
