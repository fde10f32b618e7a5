using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using galteNix;

namespace Galtenix.Client.Shell.Midafen
{
    /// <summary>
    /// The facility-database main view: hosts the legacy Midafen window (TdbViewWindow, started by
    /// StartMidafenTopWindow) inside the main window, and closes it with the view.
    /// </summary>
    public class MidafenView : HwndHost
    {
        private StartMidafenTopWindow starter;

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            starter = new StartMidafenTopWindow();
            return new HandleRef(this, starter.Start(hwndParent.Handle));
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            starter?.Dispose();
            starter = null;
        }
    }
}
