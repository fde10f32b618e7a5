using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Frontend.Infrastructure;
using Frontend.WPF.ViewModels;

namespace Frontend.WPF.Dialogs
{
    using ViewModel = Frontend.WPF.ViewModels.ViewModel;

    /// <summary>
    /// The dialog service behind DialogServiceBase.CommonDialogService: views register through the
    /// IsRegisteredView attached property, and a dialog is owned by the window that shows the owner
    /// view model.
    /// </summary>
    public class DialogService : DialogServiceBase
    {
        private readonly List<WeakReference<FrameworkElement>> views = new List<WeakReference<FrameworkElement>>();

        public override void Register(FrameworkElement view)
        {
            views.Add(new WeakReference<FrameworkElement>(view));
        }

        public override void Unregister(FrameworkElement view)
        {
            views.RemoveAll(reference => !reference.TryGetTarget(out var registered) || ReferenceEquals(registered, view));
        }

        public override bool? ShowDialog<T>(ViewModel ownerViewModel, ViewModel viewModel)
        {
            var dialog = (T) Activator.CreateInstance(typeof(T));
            dialog.DataContext = viewModel;
            var owner = FindOwnerWindow(ownerViewModel);
            if (owner != null && !ReferenceEquals(owner, dialog))
                dialog.Owner = owner;
            viewModel?.LegacyAddCloseHandler(dialog.Close);
            return dialog.ShowDialog();
        }

        public override MessageBoxResult ShowMessageBox(ViewModel ownerViewModel, string messageBoxText, string caption,
            MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Asterisk)
        {
            var owner = FindOwnerWindow(ownerViewModel);
            return owner != null
                ? MessageBox.Show(owner, messageBoxText, caption, button, icon)
                : MessageBox.Show(messageBoxText, caption, button, icon);
        }

        /// <summary>
        /// The window of the registered view whose DataContext is <paramref name="viewModel"/>,
        /// else the main window of the client.
        /// </summary>
        public Window FindOwnerWindow(ViewModel viewModel)
        {
            var view = views
                .Select(reference => reference.TryGetTarget(out var registered) ? registered : null)
                .FirstOrDefault(registered => registered != null && ReferenceEquals(registered.DataContext, viewModel));
            return (view as Window ?? (view != null ? Window.GetWindow(view) : null)) ?? GaltenixClient.Current?.MainWindow;
        }
    }
}
