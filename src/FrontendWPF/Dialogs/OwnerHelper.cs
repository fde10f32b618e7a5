using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace Frontend.WPF.Dialogs
{
    public static class OwnerHelper
    {
        /// <summary>
        /// Makes the main window of this process the owner of <paramref name="window"/>; this also
        /// works when that main window is not a WPF window (the client as a plugin).
        /// </summary>
        public static void SetOwnerFromProcess(Window window)
        {
            var handle = Process.GetCurrentProcess().MainWindowHandle;
            var helper = new WindowInteropHelper(window);
            if (handle != helper.Handle)
                helper.Owner = handle;
        }
    }
}
