/*
 * Contract for showing dialogs, so callers can depend on the mockable instance methods of
 * DialogHelper instead of its obsolete static ones. Modal methods return a plain bool rather than
 * bool?.
 */
using System.Windows;
using System.Windows.Controls;
using Frontend.WPF.ViewModels;

namespace Frontend.WPF.Dialogs
{
    using ViewModel = Frontend.WPF.ViewModels.ViewModel;

    public interface IDialogHelper
    {
        bool ShowModal(UserControl userControl, ViewModel viewModel, string windowTitle, int defaultWidth = 0, int defaultHeight = 0);
        bool ShowModal(UserControl userControl, ViewModel viewModel, string windowTitle, bool setOwner);
        void ShowNonModal(UserControl userControl, string windowTitle, int defaultWidth, int defaultHeight);
        void ShowNonModal(Window window);
        /// <summary>
        /// Wraps the control in a dialog with OK and Cancel buttons instead of a plain
        /// DialogWindow.
        /// </summary>
        bool ShowModalWithOkCancelButtons(UserControl userControl, ViewModel viewModel, string windowTitle, int defaultWidth = 0, int defaultHeight = 0);
        bool ShowModal(Window dialogWindow);
        bool ShowModal(Window dialogWindow, ViewModel viewModel);
        bool ShowModalDialogWithoutFadeBackground(Window win, ViewModel viewModel);
    }
}
