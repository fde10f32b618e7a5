using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace Galtenix.Client.Shell.Purchase
{
    /// <summary>
    /// The purchase main view: hosts the legacy purchase window (PurchaseViewWindow, started by
    /// StartPurchaseViewWindow) inside the main window, and closes it with the view.
    /// </summary>
    public class PurchaseView : HwndHost
    {
        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            return new HandleRef(this, StartPurchaseViewWindow.Start(hwndParent.Handle));
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            StartPurchaseViewWindow.Dispose();
        }
    }
}
