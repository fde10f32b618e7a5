using System;
using System.Windows.Input;

namespace Frontend.Controls.WPF
{
    /// <summary>Shows the wait cursor until disposed; the cursor shown before comes back then.</summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor previous;
        private bool disposed;

        public WaitCursor()
        {
            previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            Mouse.OverrideCursor = previous;
        }
    }
}
