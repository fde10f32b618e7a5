using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Frontend.Infrastructure;

namespace Desktop.Common.Dialogs.Legacy
{
    /// <summary>
    /// Shows a legacy (VO) window modally over the WPF shell: the window is built with the main
    /// window's handle as parent, the main window is disabled while the dialog is open, and the call
    /// returns when the dialog raises its closing event.
    /// </summary>
    public static class VulcanDialogService
    {
        private const int SwShow = 5;

        /// <param name="buildWindow">Builds the dialog from the parent window handle and the parameters.</param>
        /// <returns>The closed dialog (its values can be read), or null if none was built.</returns>
        public static IVulcanDialog ShowDialog(Func<IntPtr, IEnumerable<object>, IVulcanDialog> buildWindow, IEnumerable<object> dialogParams = null)
        {
            var application = GaltenixClient.Current;
            var owner = application?.MainWindowHandle ?? IntPtr.Zero;
            var dialog = buildWindow(owner, dialogParams ?? Array.Empty<object>());
            if (dialog == null)
                return null;

            if (dialog is IVulcanDialogThatDrawControls drawing)
                drawing.DrawControls();

            if (owner != IntPtr.Zero)
                EnableWindow(owner, false);
            try
            {
                ShowAndWait(dialog);
            }
            finally
            {
                if (owner != IntPtr.Zero)
                {
                    EnableWindow(owner, true);
                    SetForegroundWindow(owner);
                }
            }

            return dialog;
        }

        /// <summary>
        /// Shows the built dialog and returns once it has raised its closing event; meanwhile WPF's dispatcher
        /// runs the windows' messages. A host without WPF (the tests on Linux, where no window is shown) sets its own.
        /// </summary>
        public static Action<IVulcanDialog> ShowAndWait { get; set; } = ShowOnDispatcher;

        private static void ShowOnDispatcher(IVulcanDialog dialog)
        {
            var frame = new DispatcherFrame();
            var closed = false;
            dialog.DialogClosingEvent += (sender, result) =>
            {
                closed = true;
                frame.Continue = false;
            };
            ShowWindow(dialog.GetHandle(), SwShow);
            dialog.Focus();
            if (!closed)
                Dispatcher.PushFrame(frame);
        }

        [DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool enable);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
