/*
 * Base IDialogService that hands dialogs to DialogHelper, WPF CommonDialog and MessageBox. It also
 * defines an attached IsRegisteredView property; setting it to true or false registers or
 * unregisters the element with the shared CommonDialogService. Register, Unregister and the
 * generic ShowDialog throw NotImplementedException here, so a derived service must override them
 * before they are used.
 */
using System.ComponentModel;
using System.Windows;
using Frontend.Infrastructure;
using Frontend.WPF.ViewModels;
using Microsoft.Win32;

namespace Frontend.WPF.Dialogs;

using ViewModel = Frontend.WPF.ViewModels.ViewModel;

public class DialogServiceBase : IDialogService
{
    /// <summary>
    /// The attached property is registered with DialogService as its owner type. It has no default
    /// value given, so it falls back to false for bool.
    /// </summary>
    public static readonly DependencyProperty IsRegisteredViewProperty =
        DependencyProperty.RegisterAttached("IsRegisteredView", typeof(bool), typeof(DialogService),
            new UIPropertyMetadata(IsRegisteredViewPropertyChanged));

    /// <summary>
    /// This shared instance receives Register and Unregister calls from the property-changed
    /// callback.
    /// </summary>
    public static IDialogService CommonDialogService = new DialogService();

    public static bool GetIsRegisteredView(FrameworkElement target)
    {
        return (bool) target.GetValue(IsRegisteredViewProperty);
    }

    public static void SetIsRegisteredView(FrameworkElement target, bool value)
    {
        target.SetValue(IsRegisteredViewProperty, value);
    }

    public virtual void Register(FrameworkElement view)
    {
        throw new System.NotImplementedException();
    }

    public virtual bool? ShowDialog<T>(ViewModel ownerViewModel, ViewModel viewModel) where T : Window
    {
        throw new System.NotImplementedException();
    }

    public virtual bool? ShowDialog(Window dialog)
    {
        return DialogHelper.ShowDialog(dialog);
    }

    public virtual bool? ShowDialog(CommonDialog dialog)
    {
        // The main window is the owner, or null when there is no current client.
        return dialog.ShowDialog(GaltenixClient.Current?.MainWindow);
    }

    public virtual System.Windows.MessageBoxResult ShowMessageBox(ViewModel ownerViewModel, string messageBoxText, string caption,
        MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Asterisk)
    {
        // ownerViewModel is not used; the message box is shown without an owner.
        return MessageBox.Show(messageBoxText, caption, button, icon);
    }

    public virtual void Show(Window window)
    {
        window.Show();
    }

    public virtual void Unregister(FrameworkElement view)
    {
        throw new System.NotImplementedException();
    }

    private static void IsRegisteredViewPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
    {
        // Skipped in the designer so that design-time views are not registered.
        if (DesignerProperties.GetIsInDesignMode(target))
            return;

        var f = target as FrameworkElement;
        // Targets that are not a FrameworkElement are ignored.
        if (f == null)
            return;
        if ((bool) e.NewValue)
            CommonDialogService.Register(f);
        else
            CommonDialogService.Unregister(f);
    }
}
