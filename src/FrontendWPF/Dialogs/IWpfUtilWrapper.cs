/*
 * Contract for showing a window as a dialog, optionally with a view model and owner control.
 */
using System.Windows;
using Frontend.WPF.ViewModels;

namespace Frontend.WPF.Dialogs
{
    using ViewModel = Frontend.WPF.ViewModels.ViewModel;

    public interface IWpfUtilWrapper
    {
        bool ShowDialog(Window win);
        bool ShowDialog(Window win, ViewModel viewModel);
        bool ShowDialog(Window win, ViewModel viewModel, bool setOwner);
    }
}
