using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace Galtenix.Client.Shell.Consignation
{
    /// <summary>
    /// The consignation main view: hosts the legacy consignation window (ConsignationViewWindow,
    /// started by StartConsignationViewWindow) inside the main window, and closes it with the view.
    /// </summary>
    public class ConsignationView : HwndHost
    {
        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            return new HandleRef(this, StartConsignationViewWindow.Start(hwndParent.Handle));
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            StartConsignationViewWindow.Dispose();
        }
    }
}
