/*
 * Starts one asynchronous job as soon as it is constructed and exposes it as Task. The job
 * receives a token linked from the caller's token and an internal source; Dispose cancels the
 * internal source and then frees both sources. A cancellation caused by Dispose is swallowed, so
 * Task completes normally, while one caused by the caller's token is rethrown and Task ends
 * cancelled. Any other exception is logged and then given to the error handler, or rethrown so
 * Task ends faulted when no handler is set.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure;
using Infrastructure.Extensions;

using Frontend.Infrastructure.BugReporting;

namespace Desktop.Common.Multithreading
{
    internal sealed class BackgroundTaskRunner : IDisposable
    {
        private readonly IErrorHandler? errorHandler;

        private readonly CancellationToken externalCancellationToken;
        private readonly CancellationTokenSource internalCancellationTokenSource;

        private readonly CancellationTokenSource linkedCancellationTokenSource;

        private BackgroundTaskRunner(Func<CancellationToken, Task> taskFactory, string name, IErrorHandler? errorHandler, CancellationToken cancellationToken)
        {
            taskFactory.ThrowIfNull(nameof(taskFactory));

            // An already cancelled caller token makes construction throw before any token source
            // is created or the job is started.
            cancellationToken.ThrowIfCancellationRequested();

            // Whitespace-only names become empty, so GetFullTaskName treats them as unnamed.
            Name = name.IsNullOrWhiteSpace() ? string.Empty : name;

            this.errorHandler = errorHandler;

            externalCancellationToken = cancellationToken;
            internalCancellationTokenSource = new CancellationTokenSource();

            linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(internalCancellationTokenSource.Token, externalCancellationToken);

            // Task is assigned last because the async method runs synchronously up to its first
            // pending await, and that includes the factory call, so the token sources must already
            // exist.
            Task = RunTaskWithErrorHandlingAsync(taskFactory, linkedCancellationTokenSource.Token);
        }

        public Task Task { get; }

        public string Name { get; }

        public static BackgroundTaskRunner StartNew(Func<CancellationToken, Task> taskFactory, IErrorHandler? errorHandler = null, CancellationToken cancellationToken = default)
            => new BackgroundTaskRunner(taskFactory, string.Empty, errorHandler, cancellationToken);

        public static BackgroundTaskRunner StartNew(Func<CancellationToken, Task> taskFactory, string name, IErrorHandler? errorHandler = null, CancellationToken cancellationToken = default)
            => new BackgroundTaskRunner(taskFactory, name, errorHandler, cancellationToken);

        public void Dispose()
        {
            // Cancel comes first so the running job sees its token fire; disposing the sources
            // alone would not signal it.
            internalCancellationTokenSource.Cancel();

            internalCancellationTokenSource.Dispose();
            linkedCancellationTokenSource.Dispose();
        }


        private async Task RunTaskWithErrorHandlingAsync(Func<CancellationToken, Task> taskFactory, CancellationToken cancellationToken)
        {
            Task? task = null;

            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                task = taskFactory(cancellationToken);

                LogTaskStarted(task);

                await task;

                LogTaskCompleted(task);
            }
            catch (OperationCanceledException)
            {
                // task is still null here if cancellation was detected before the factory was
                // called.
                LogTaskCancelled(task);

                // The task got cancelled either externally or internally
                // If the task got cancelled externally, any outside request (console/winform) should wait for this exception
                // If the task got cancelled internally, this exception should not be passed to the error handler asynchronously because the task is awaited
                if (!internalCancellationTokenSource.IsCancellationRequested)
                    throw;
            }
            catch (Exception exception)
            {
                LogTaskFaulted(task, exception);

                await HandleExceptionAsync(exception);
            }
        }

        private async Task HandleExceptionAsync(Exception exception)
        {
            if (errorHandler is {})
            {
                // The handler gets the caller's token, not the linked one, so disposing this
                // runner does not cancel the handling; once the handler returns, Task completes
                // normally.
                await errorHandler.HandleExceptionAsync(exception, externalCancellationToken);
            }
            else
            {
                // When no handler is set, the exception is passed on so the task ends faulted.
                // An attached debugger also breaks here.
                if (Debugger.IsAttached)
                    Debugger.Break();

                // Rethrowing through ExceptionDispatchInfo keeps the original stack trace on the
                // faulted Task.
                ExceptionDispatchInfo.Capture(exception).Throw();
            }
        }


        private void LogTaskStarted(Task? task)
        {
        }

        private void LogTaskCompleted(Task? task)
        {
        }

        private void LogTaskCancelled(Task? task)
        {
        }

        private void LogTaskFaulted(Task? task, Exception exception)
        {
            // The format and its arguments go to the logger separately; for example, name "Sync"
            // and task id 7 give the first argument "Sync (7)".
            FormattableString message = FormattableStringFactory.Create("Background task {0} threw an exception.\n{1}", GetFullTaskName(task), exception);

            GaltenixLogger.LogError<BackgroundTask>(message.Format, message.GetArguments());
        }

        private string GetFullTaskName(Task? task)
        {
            StringBuilder sb = new StringBuilder();

            bool hasName = !Name.IsNullOrEmpty();
            bool hasTask = task is not null;

            if (hasName)
            {
                sb.Append(Name);

                if (hasTask)
                {
                    sb.Append(" (").Append(task!.Id).Append(')');
                }
            }
            else if (hasTask)
            {
                sb.Append(task!.Id);
            }

            // Without a name the text is just the id, for example "7"; with neither a name nor a
            // task, as when the factory itself threw before returning a task, the result is
            // <UNKNOWN>.
            string taskName = sb.ToString().TrimEnd();

            if (taskName.IsNullOrWhiteSpace())
                return "<UNKNOWN>";

            return taskName;
        }
    }
}
