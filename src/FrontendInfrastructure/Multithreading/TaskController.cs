using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace Frontend.Infrastructure.Multithreading;

/// <summary>
/// Runs one background job at a time and applies its result on the dispatcher thread.
/// </summary>
public sealed class TaskController
{
    private readonly Action cleanUp;
    private readonly Dispatcher dispatcherContext;
    private BackgroundWorker backgroundWorker;

    public TaskController(Action cleanUp, Dispatcher dispatcherContext)
    {
        this.dispatcherContext = dispatcherContext;
        this.cleanUp = cleanUp;
    }

    public void Start(Action action, Action uiAction)
    {
        DoStart(action, uiAction);
    }

    /// <summary>
    /// The work is marshalled back onto the dispatcher thread, so it runs there synchronously while
    /// the worker thread waits.
    /// </summary>
    public void StartSTA(Action action, Action uiAction)
    {
        DoStart(() => { DispatchTask(action); }, uiAction);
    }

    /// <summary>
    /// Clean-up is dispatched before cancelling, so the UI is reset even if the worker never
    /// observes the cancellation.
    /// </summary>
    public void Cancel()
    {
        // Do clean-up on UI thread.
        DispatchTask(cleanUp);

        backgroundWorker?.CancelAsync();
    }

    private void DispatchTask(Action action)
    {
        // Invoking a dispatcher that is shutting down would fail or hang, so the action is
        // silently dropped then.
        if (!dispatcherContext.HasShutdownStarted)
        {
            dispatcherContext.Invoke(action);
        }
    }

    /// <summary>
    /// Any previous worker is only asked to cancel; it may still be running when the new one
    /// starts.
    /// </summary>
    private void DoStart(Action backgroundTask, Action guiUpdaterTask)
    {
        backgroundWorker?.CancelAsync();
        backgroundWorker = new BackgroundWorker
        {
            WorkerSupportsCancellation = true
        };

        backgroundWorker.DoWork += (sender, e) => OnDoWork(sender, e, backgroundTask);
        backgroundWorker.RunWorkerCompleted += (sender, e) => OnRunWorkerCompleted(e, guiUpdaterTask);
        backgroundWorker.RunWorkerAsync(null);
    }

    private void ReportException(Exception exception)
    {
        DI.Container.Instance
            .Get<BugReporting.IErrorHandler>()
            .HandleException(exception);
    }

    /// <summary>
    /// Cancellation is checked only after the work returns, so a cancelled job still runs to the
    /// end but its UI update is skipped.
    /// </summary>
    private void OnDoWork(object sender, DoWorkEventArgs workerEventArgs, Action backgroundWorker)
    {
        var typedSender = sender as BackgroundWorker;
        backgroundWorker.Invoke();

        if (typedSender.CancellationPending)
        {
            workerEventArgs.Cancel = true;
        }
    }

    /// <summary>
    /// Errors are reported without running clean-up; clean-up runs only on the successful path.
    /// </summary>
    private void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e, Action guiUpdater)
    {
        if (e.Error != null)
        {
            ReportException(e.Error);
        }
        else if (!e.Cancelled && !dispatcherContext.HasShutdownStarted)
        {
            try
            {
                guiUpdater.Invoke();
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
            finally
            {
                cleanUp.Invoke();
            }
        }
    }
}
