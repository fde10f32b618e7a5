/*
 * Hosts dialogs in a WPF window that stays out of the taskbar and opens centred on its owner. The
 * owner is either passed in or, with OwnerType.Self, looked up among the application's windows.
 * IsModal uses the opener's callback when one is set and otherwise falls back to the thread's
 * modal state.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Frontend.WPF.Dialogs
{
    /// <summary>
    /// The window the dialogs are shown in. IsModal tells whether it was opened with ShowDialog;
    /// CheckIsModalFunc lets the opener say so instead.
    /// </summary>
    public class DialogWindow : Window
    {
        public DialogWindow()
        {
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public DialogWindow(Window owner) : this()
        {
            Owner = owner;
        }

        public DialogWindow(OwnerType ownerType) : this()
        {
            if (ownerType == OwnerType.Self)
            {
                Owner = FindOwnWindow();
            }
        }

        public Func<bool> CheckIsModalFunc { get; set; }

        public bool IsModal => CheckIsModalFunc?.Invoke() ?? ComponentDispatcher.IsThreadModal;

        private Window FindOwnWindow()
        {
            var application = Application.Current;
            // Application.Windows can only be read on the dispatcher's thread, so off that thread
            // (or with no application) the window gets no owner. Otherwise the first active window
            // other than this one wins, then a visible main window.
            if (application == null || !application.Dispatcher.CheckAccess())
            {
                return null;
            }

            foreach (Window window in application.Windows)
            {
                if (window != this && window.IsActive)
                {
                    return window;
                }
            }

            var mainWindow = application.MainWindow;
            return mainWindow != null && mainWindow != this && mainWindow.IsVisible ? mainWindow : null;
        }
    }
}
