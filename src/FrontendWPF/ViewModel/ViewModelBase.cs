using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Frontend.WPF.View;

namespace Frontend.WPF.ViewModel;

public interface IViewModelBase : INotifyPropertyChanged
{
    bool DialogResult { get; set; }
    /// <summary>
    /// Lets a view-model veto closing its view.
    /// </summary>
    bool CanClose();
}

public interface ISupportSavingChangesBeforeClose
{
    /// <summary>
    /// Async so the user can be prompted to save; false keeps the view open.
    /// </summary>
    Task<bool> CheckIfCanClosePromptToSaveAsync(CancellationToken cancellationToken);
}

public interface IViewModelBase<out TV> : IViewModelBase where TV : Frontend.WPF.View.IView
{
    TV View { get; }
}

public interface INeedManualRefreshViewModel
{
    /// <summary>
    /// Raised when the view must be refreshed by hand.
    /// </summary>
    event EventHandler? ViewUpdated;
}
/// <summary>
/// A view model that can ask its window to close (RequestCloseAction, wired by ViewExtension).
/// </summary>
public abstract class ViewModelBase : ViewModels.ViewModel
{
    public Action RequestCloseAction { get; set; }

    public override void Close()
    {
        if (IsClosing)
            return;
        base.Close();
        if (IsClosing)
        {
            HandleWindowClosing();
            RequestCloseAction?.Invoke();
        }
    }

    /// <summary>
    /// Runs once when the view model closes, before its window is asked to close.
    /// </summary>
    protected virtual void HandleWindowClosing()
    {
    }

    /// <summary>
    /// Asks a yes/no question; true only for yes.
    /// </summary>
    protected bool AskForBool(string message) => Services.SimpleMessageBox.AskForBool(message);

    protected void Error(string message) => Services.SimpleMessageBox.Error(message);
}

/// <summary>
/// A view model that owns its view and is the view's DataContext.
/// </summary>
public abstract class ViewModelBase<TView> : ViewModelBase, IViewModelBase<TView> where TView : IView
{
    protected ViewModelBase(TView view)
    {
        View = view;
        if (view != null)
            view.DataContext = this;
    }

    public TView View { get; }
}
