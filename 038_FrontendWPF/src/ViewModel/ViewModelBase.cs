using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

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
