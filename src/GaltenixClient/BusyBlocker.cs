using System;
using System.Windows.Input;
using Frontend.Infrastructure;

namespace Galtenix.Client
{
    /// <summary>
    /// Keeps the user from working in the main window while the start finishes (warm-ups, module
    /// initialization): the window takes no input and shows the wait cursor until every block is
    /// disposed.
    /// </summary>
    public sealed class BusyBlocker
    {
        private readonly GetMainWindow getMainWindow;
        private int blocks;

        public BusyBlocker(GetMainWindow getMainWindow)
        {
            this.getMainWindow = getMainWindow;
        }

        public bool IsBlocking => blocks > 0;

        public IDisposable Block()
        {
            if (blocks++ == 0)
            {
                SetBusy(true);
            }

            return new Unblocker(this);
        }

        private void Release()
        {
            if (--blocks == 0)
            {
                SetBusy(false);
            }
        }

        private void SetBusy(bool busy)
        {
            var window = getMainWindow();
            if (window == null)
            {
                return;
            }

            window.IsEnabled = !busy;
            window.Cursor = busy ? Cursors.Wait : null;
        }

        private sealed class Unblocker : IDisposable
        {
            private BusyBlocker owner;

            public Unblocker(BusyBlocker owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                owner?.Release();
                owner = null;
            }
        }
    }
}
