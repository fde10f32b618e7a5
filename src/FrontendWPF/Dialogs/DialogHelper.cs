/*
 * Shows WPF windows and user controls as modal or non-modal dialogs, with a ViewModel as their
 * DataContext. The instance methods implement IDialogHelper and route into private static
 * routines. User controls are first wrapped in a DialogWindow or OKCancelDialog, then given a
 * fixed or view-model-driven title and an Escape key binding. The modal paths meet in the core
 * _ShowModal, which picks the owner, links the view model's close to the window, centres the
 * window and can fade the owner's background through FadeHelper. Most boolean results count as
 * true when either the window's ShowDialog result or viewModel.DialogResult is true.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModel;
using Frontend.WPF.ViewModels;

namespace Frontend.WPF.Dialogs;

using ViewModel = Frontend.WPF.ViewModels.ViewModel;

public class DialogHelper : IDialogHelper
{
    [Obsolete("Don't use the static methods - they can't be mocked.")]
    public static bool? ShowModal(Window dialogWindow, Window owner, bool fadeBackground)
    {
        return _ShowModal(dialogWindow, owner, fadeBackground);
    }

    [Obsolete("Don't use the static methods - they can't be mocked.")]
    public static bool? ShowModalStatic(Window dialogWindow)
    {
        // If there is no current client the owner is null. The dialog is still shown modally with
        // the fade.
        return _ShowModal(dialogWindow, GaltenixClient.Current?.MainWindow, true);
    }

    [Obsolete("Don't use the static methods - they can't be mocked.")]
    public static bool? ShowModalStatic(Window dialogWindow, ViewModel viewModel)
    {
        // Passing false means the main window becomes the owner; see _ShowModalStatic.
        return _ShowModalStatic(dialogWindow, viewModel, false);
    }

    [Obsolete("Don't use the static methods - they can't be mocked.")]
    public static bool StaticShowModalDialog(Window win, ViewModel viewModel)
    {
        // Runs the ShowDialog overload below with owner lookup but without any background fade.
        return ShowDialog(win, viewModel, true);
    }

    [Obsolete("Don't use the static methods - they can't be mocked.")]
    public static bool ShowDialog(Window win, ViewModel viewModel, bool setOwner)
    {
        win.DataContext = viewModel;

        if (setOwner)
            OwnerHelper.SetOwnerFromProcess(win);

        try
        {
            win.ShowDialog();
        }
        catch (Exception)
        {
            // Closes the window only if the view model is initialized and not already closing. Any
            // error from that close is swallowed so the bare throw rethrows the original exception
            // with its stack trace.
            try
            {
                if (viewModel.IsInitialized && !viewModel.IsClosing)
                    win.Close();
            }
            catch {}

            throw;
        }

        // The result comes from the view model, not from the window's own ShowDialog return value.
        return viewModel.DialogResult;
    }

    [Obsolete("Don't use the static methods - they can't be mocked.")]
    public static void Show(Window win, ViewModel viewModel, bool setOwner)
    {
        win.DataContext = viewModel;

        // Makes this window's modality check always answer false, since it is opened with Show.
        if (win is DialogWindow dialogWindow)
            dialogWindow.CheckIsModalFunc = () => false;

        if (setOwner)
            OwnerHelper.SetOwnerFromProcess(win);

        win.Show();
    }

    [Obsolete("Don't use the static methods - they can't be mocked.")]
    public static bool? ShowDialog(Window dialog)
    {
        if (GaltenixClient.Current != null)
            dialog.Owner = GaltenixClient.Current.MainWindow;
        return dialog.ShowDialog();
    }

    public bool ShowModal(UserControl userControl, ViewModel viewModel, string windowTitle, int defaultWidth = 0, int defaultHeight = 0)
    {
        return _ShowModal(userControl, viewModel, windowTitle, false, defaultWidth, defaultHeight);
    }

    public bool ShowModal(UserControl userControl, ViewModel viewModel, string windowTitle, bool setOwner)
    {
        return _ShowModal(userControl, viewModel, windowTitle, setOwner, 0, 0);
    }

    public void ShowNonModal(UserControl userControl, string windowTitle, int defaultWidth, int defaultHeight)
    {
        // If the control's DataContext is not a ViewModel, nothing is shown and nothing is
        // reported.
        if (userControl.DataContext is ViewModel viewModel)
        {
            var dialogWindow = WrapInDialogWindow(userControl, defaultWidth, defaultHeight, UseOkCancelDialog.No);
            SetupWindowTitle(dialogWindow, viewModel, windowTitle);
            AddInputBindingToCloseOnEscIfPossible(dialogWindow);
            Show(dialogWindow, viewModel, true);
        }
    }

    public void ShowNonModal(Window window)
    {
        if (window.DataContext is ViewModel viewModel)
        {
            AddInputBindingToCloseOnEscIfPossible(window);
            Show(window, viewModel, true);
        }
    }

    public bool ShowModalWithOkCancelButtons(UserControl userControl, ViewModel viewModel, string windowTitle, int defaultWidth = 0, int defaultHeight = 0)
    {
        var dialogWindow = WrapInDialogWindow(userControl, defaultWidth, defaultHeight, UseOkCancelDialog.Yes);
        SetupWindowTitle(dialogWindow, viewModel, windowTitle);

        var b = ShowModalStatic(dialogWindow, viewModel);
        // True if either source says true. For example, a null window result with
        // viewModel.DialogResult true returns true.
        return (b.HasValue && b.Value) || viewModel.DialogResult;
    }

    public bool ShowModalDialogWithoutFadeBackground(Window win, ViewModel viewModel)
    {
        return StaticShowModalDialog(win, viewModel);
    } 

    public bool ShowModal(Window window)
    {
        // Needs GaltenixClient.Current to be set. The window is owned by the main window with the
        // fade, and a null result becomes false.
        return _ShowModal(window, GaltenixClient.Current.MainWindow, true).GetValueOrDefault();
    }

    public bool ShowModal(Window window, ViewModel viewModel)
    {
        // The DataContext is set first so that _ShowModal finds the view model and registers its
        // close handler.
        window.DataContext = viewModel;
        return ShowModal(window);
    }

    /// <summary>
    /// A view model implementing IUpdateDialogTitle drives the title, and staticTitle is then
    /// unused. The handler is removed through the view model's close handler.
    /// </summary>
    private static void SetupWindowTitle(DialogWindow window, ViewModel viewModel, string staticTitle)
    {
        if (viewModel is IUpdateDialogTitle dynamicTitleViewModel)
        {
            Action<string> onTitleChanged = (newTitle) => { window.Title = newTitle; };
            dynamicTitleViewModel.UpdateDialogTitle.AddHandler(onTitleChanged);
            viewModel.LegacyAddCloseHandler(() => dynamicTitleViewModel.UpdateDialogTitle.RemoveHandler(onTitleChanged));
        }
        else
        {
            window.Title = staticTitle;
        }
    }

    /// <summary>
    /// Marked Conditional, so calls to this method are compiled only in DEBUG builds.
    /// </summary>
    [Conditional("DEBUG")]
    private static void DebugThrowIfViewModelIsNotViewModelBase(object viewModel)
    {
        if (!(viewModel is ViewModel))
            throw new NotSupportedException("Unfortunately, due to existing dialog limitations, view models must inherit from ViewModel");
    }

    [Conditional("DEBUG")]
    private static void DebugThrowIfViewModelIsNull(UserControl userControl)
    {
        if (userControl.DataContext == null)
            throw new ArgumentException("A dialog needs to have a viewmodel. Use an overload that lets you provide a viewmodel as a separate parameter if your view doesn't resolve it using the ViewModel extension.");
    }

    private static bool? _ShowModalStatic(Window dialogWindow, ViewModel viewModel, bool setOwner)
    {
        dialogWindow.DataContext = viewModel;
        // setOwner true passes the window itself as owner. _ShowModal reads that as a request to
        // call OwnerHelper.SetOwnerFromProcess.
        var owner = setOwner ? dialogWindow : GaltenixClient.Current?.MainWindow;
        return _ShowModal(dialogWindow, owner, true);
    }

    private static bool _ShowModal(UserControl userControl, ViewModel viewModel, string windowTitle, bool setOwner, int defaultWidth = 0, int defaultHeight = 0)
    {
        var dialogWindow = WrapInDialogWindow(userControl, defaultWidth, defaultHeight, UseOkCancelDialog.No);
        SetupWindowTitle(dialogWindow, viewModel, windowTitle);
        AddInputBindingToCloseOnEscIfPossible(dialogWindow);

        var b = _ShowModalStatic(dialogWindow, viewModel, setOwner);
        // Same rule as ShowModalWithOkCancelButtons: true if the window result or the view model's
        // DialogResult is true.
        return (b.HasValue && b.Value) || viewModel.DialogResult;
    }

    private static bool? _ShowModal(Window dialogWindow, Window owner, bool fadeBackground)
    {
        ThrowIfDialogViewIsNull(dialogWindow);

        Window faderOwner = null;
        // When the window is its own owner, faderOwner stays null and FadeHelper gets no owner to
        // fade.
        if (dialogWindow == owner)
            OwnerHelper.SetOwnerFromProcess(dialogWindow);
        else
        {
            dialogWindow.Owner = owner;
            faderOwner = owner;
        }

        // Closing the view model then closes the window.
        if (dialogWindow.DataContext is ViewModel viewModel)
            viewModel.LegacyAddCloseHandler(dialogWindow.Close);

        AddInputBindingToCloseOnEscIfPossible(dialogWindow);
        SetDialogStartupLocation(dialogWindow);

        // FadeHelper.Show runs the ShowDialog delegate and returns its result.
        return fadeBackground
            ? FadeHelper.Show(() => dialogWindow.ShowDialog(), dialogWindow, faderOwner)
            : dialogWindow.ShowDialog();
    }

    private static void AddInputBindingToCloseOnEscIfPossible(Window window)
    {
        // Escape runs an async command, so a save prompt can be awaited before the window closes.
        var cmd = new AsyncDelegateCommand(args => CloseDialogFromEscAsync(window));
        window.InputBindings.Add(new InputBinding(cmd, new KeyGesture(Key.Escape)));
    }

    private static async Task CloseDialogFromEscAsync(Window window)
    {
        var dataContext = window.DataContext;

        if (dataContext is ViewModel viewModelBase)
        {
            // Escape is ignored while the view model is already closing.
            if (viewModelBase.IsClosing)
                return;

            if (viewModelBase is ISupportSavingChangesBeforeClose closableVM)
            {
                // If the save-before-close check returns false, the window stays open and
                // DialogResult is left unchanged.
                if (!await closableVM.CheckIfCanClosePromptToSaveAsync(CancellationToken.None))
                    return;
            }

            // Leaving by Escape counts as a cancel. A DataContext that is not a ViewModel skips
            // this and the window simply closes.
            viewModelBase.DialogResult = false;
        }

        window.Close();
    }

    private static DialogWindow WrapInDialogWindow(UserControl userControl, int defaultWidth, int defaultHeight, UseOkCancelDialog useOkCancelDialog)
    {
        DialogWindow dialogWindow;
        switch (useOkCancelDialog)
        {
            case UseOkCancelDialog.Yes:
                dialogWindow = new OKCancelDialog(userControl);
                break;
            default:
                dialogWindow = new DialogWindow {Content = userControl};
                break;
        }

        // Zero means "size to content" in that dimension. For example, width 0 and height 400
        // gives SizeToContent.Width, so Height is used as 400 and the width follows the content.
        dialogWindow.SizeToContent = DetermineDialogSizingRules(defaultWidth, defaultHeight);
        dialogWindow.Width = defaultWidth;
        dialogWindow.Height = defaultHeight;
        // If the control has no background, WhiteSmoke is used.
        dialogWindow.Background = userControl.Background ?? new SolidColorBrush(Colors.WhiteSmoke);
        return dialogWindow;
    }

    private static void SetDialogStartupLocation(Window dialogWindow)
    {
        // Only the default Manual is replaced with CenterOwner. Any other setting the window
        // already had is kept.
        if (dialogWindow.WindowStartupLocation == WindowStartupLocation.Manual)
            dialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
    }

    private static void ThrowIfDialogViewIsNull(Window dialogWindow)
    {
        if (dialogWindow == null)
            throw new ArgumentNullException("dialogWindow");
    }

    private static SizeToContent DetermineDialogSizingRules(int defaultWidth, int defaultHeight)
    {
        if ((defaultWidth == 0) && (defaultHeight == 0))
            return SizeToContent.WidthAndHeight;

        if ((defaultWidth == 0) && defaultHeight > 0)
            return SizeToContent.Width;

        if ((defaultWidth > 0) && (defaultHeight == 0))
            return SizeToContent.Height;

        // Anything else falls through to Manual, including negative sizes. For example, (-1, 0)
        // fails all three tests and returns Manual.
        return SizeToContent.Manual;
    }
}
