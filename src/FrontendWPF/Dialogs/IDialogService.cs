using System.Windows;
using Frontend.WPF.ViewModels;
using Microsoft.Win32;

namespace Frontend.WPF.Dialogs
{
    using ViewModel = Frontend.WPF.ViewModels.ViewModel;

    /// <summary>
    /// Opens windows and message boxes for view models; a registered view lets the service find the
    /// window that shows a view model.
    /// </summary>
    public interface IDialogService
    {
        void Register(FrameworkElement view);

        void Unregister(FrameworkElement view);

        bool? ShowDialog<T>(ViewModel ownerViewModel, ViewModel viewModel) where T : Window;

        bool? ShowDialog(Window dialog);

        bool? ShowDialog(CommonDialog dialog);

        MessageBoxResult ShowMessageBox(ViewModel ownerViewModel, string messageBoxText, string caption,
            MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Asterisk);

        void Show(Window window);
    }
}
