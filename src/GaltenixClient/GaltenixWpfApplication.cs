/*
 * Adapts the running WPF application to the client application interface. It exposes the main
 * window, its native handle, the dispatcher and the UI culture, and points the resource manager at
 * the client's resource source when constructed.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Frontend.Infrastructure;
using Frontend.Infrastructure.BugReporting;
using Frontend.Resources.WPF;

namespace Galtenix.Client
{
    internal sealed class GaltenixWpfApplication : IGaltenixClientApplication
    {
        public GaltenixWpfApplication()
        {
            ResourceManager.Initialize(new ClientResourceSource());
        }

        public Window MainWindow => Application.Current.MainWindow;
        /// <summary>
        /// A new interop helper is made on each access; the handle is zero until the main window's
        /// native window has been created.
        /// </summary>
        public IntPtr MainWindowHandle => new WindowInteropHelper(MainWindow).Handle;
        public Dispatcher Dispatcher => Application.Current.Dispatcher;
        public bool IsPlugin => false;
        public ApplicationType ApplicationType => ApplicationType.WPF;
        
        public System.Globalization.CultureInfo SpellCheckingCulture
        {
            get { return System.Threading.Thread.CurrentThread.CurrentUICulture; }
        }
    }
}
