using System;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Extensions;

using Frontend.Infrastructure.BugReporting;

namespace Desktop.Common.Multithreading
{
    /// <summary>
    /// Runs at most one background job at a time. taskHandle is held for the whole life of a job,
    /// and operationalHandle serializes the start, restart, wait and cancel operations so they
    /// cannot interleave.
    /// </summary>
    public class BackgroundTask : IBackgroundTask
    {
        private readonly Func<CancellationToken, Task> taskFactory;

        private readonly IErrorHandler? errorHandler;

        /// <summary>
        /// Both semaphores have a maximum count of 1. Count 0 on taskHandle means a job owns it,
        /// which is what IsRunning reports.
        /// </summary>
        private readonly SemaphoreSlim taskHandle;
        private readonly SemaphoreSlim operationalHandle;

        private BackgroundTaskRunner? currentTaskRunner;

        private volatile bool disposed;

        public BackgroundTask(Func<CancellationToken, Task> taskFactory, IErrorHandler? errorHandler = null)
        {
            taskFactory.ThrowIfNull(nameof(taskFactory));

            this.taskFactory = taskFactory;
            this.errorHandler = errorHandler;

            taskHandle = new SemaphoreSlim(1, 1);
            operationalHandle = new SemaphoreSlim(1, 1);

            Name = string.Empty;
        }

        public BackgroundTask(Func<CancellationToken, Task> taskFactory, string name, IErrorHandler? errorHandler = null)
            : this(taskFactory, errorHandler)
        {
            Name = name;
        }

        public string Name { get; }

        public bool IsRunning => taskHandle.CurrentCount == 0;

        public void Start(TimeSpan timeout, CancellationToken cancellationToken = default)
        {
            // Wait for the worker to perform any potential administrative
            WaitOperationalHandle(timeout, cancellationToken);

            try
            {
                // Wait for the worker task to terminate
                GetOrThrowTaskHandle(cancellationToken);

                // Start a new background task
                StartNewBackgroundTask(cancellationToken);
            }
            finally
            {
                // Notify the worker that it can perform the next task
                ReleaseOperationalWaitHandle();
            }
        }

        /// <exception cref="InvalidOperationException">There already is a background task running.</exception>
        public async Task StartAsync(CancellationToken cancellationToken = default)
        {
            // Wait for the worker to perform any potential administrative
            await WaitOperationalHandleAsync(cancellationToken);

            try
            {
                // Wait for the worker task to terminate
                await GetOrThrowTaskHandleAsync(cancellationToken);

                // Start a new background task
                StartNewBackgroundTask(cancellationToken);
            }
            finally
            {
                // Notify the worker that it can perform the next task
                ReleaseOperationalWaitHandle();
            }
        }

        public void Restart(TimeSpan timeout, CancellationToken cancellationToken = default)
        {
            // The timeout covers both waits together. Time spent waiting for operationalHandle
            // is subtracted before waiting for the task handle, so with a 5s timeout and 2s
            // already spent, only 3s remain.
            DateTime timeStarted = DateTime.Now;

            // Wait for the worker to perform any potential administrative
            WaitOperationalHandle(timeout, cancellationToken);

            try
            {
                // Cancel the currently running task
                CancelCurrentBackgroundTask();

                // Wait for the worker task to terminate
                TimeSpan timeLeft = GetTimeLeft(timeout, DateTime.Now - timeStarted);
                // On success this call holds taskHandle, and StartNewBackgroundTask hands it to
                // the new job. If it times out, the exception skips the start and the running job
                // keeps the handle.
                WaitTaskHandle(timeLeft, cancellationToken);

                // Start a new background task
                StartNewBackgroundTask(cancellationToken);
            }
            finally
            {
                // Notify the worker that it can perform the next task
                ReleaseOperationalWaitHandle();
            }
        }

        public async Task RestartAsync(CancellationToken cancellationToken = default)
        {
            // Wait for the worker to perform any potential administrative
            await WaitOperationalHandleAsync(cancellationToken);

            try
            {
                // Cancel the currently running task
                CancelCurrentBackgroundTask();

                // Wait for the worker task to terminate
                await WaitTaskHandleAsync(cancellationToken);

                // Start a new background task
                StartNewBackgroundTask(cancellationToken);
            }
            finally
            {
                // Notify the worker that it can perform the next task
                ReleaseOperationalWaitHandle();
            }
        }

        public void Wait(TimeSpan timeout, CancellationToken cancellationToken = default)
        {
            DateTime timeStarted = DateTime.Now;

            // Wait for the worker to perform any potential administrative
            WaitOperationalHandle(timeout, cancellationToken);

            try
            {
                // Wait for the worker task to terminate
                TimeSpan timeLeft = GetTimeLeft(timeout, DateTime.Now - timeStarted);
                WaitTaskHandle(timeLeft, cancellationToken);

                // The handle was only acquired to observe that no job is running, so it is given
                // straight back. Keeping it would make IsRunning report true and block the next
                // Start.
                ReleaseTaskHandle();
            }
            finally
            {
                // Notify the worker that it can perform the next task
                ReleaseOperationalWaitHandle();
            }
        }

        public async Task WaitAsync(CancellationToken cancellationToken = default)
        {
            // Wait for the worker to perform any potential administrative
            await WaitOperationalHandleAsync(cancellationToken);

            try
            {
                // Wait for the worker task to terminate
                await WaitTaskHandleAsync(cancellationToken);

                ReleaseTaskHandle();
            }
            finally
            {
                // Notify the worker that it can perform the next task
                ReleaseOperationalWaitHandle();
            }
        }

        public void Cancel(TimeSpan timeout, CancellationToken cancellationToken = default)
        {
            DateTime timeStarted = DateTime.Now;

            // Wait for the worker to perform any potential administrative
            WaitOperationalHandle(timeout, cancellationToken);

            try
            {
                // Cancel the currently running task
                CancelCurrentBackgroundTask();

                // Wait for the worker task to terminate
                TimeSpan timeLeft = GetTimeLeft(timeout, DateTime.Now - timeStarted);
                WaitTaskHandle(timeLeft, cancellationToken);

                ReleaseTaskHandle();
            }
            finally
            {
                // Notify the worker that it can perform the next task
                ReleaseOperationalWaitHandle();
            }
        }

        public async Task CancelAsync(CancellationToken cancellationToken = default)
        {
            // Wait for the worker to perform any potential administrative
            await WaitOperationalHandleAsync(cancellationToken);

            try
            {
                // Cancel the currently running task
                CancelCurrentBackgroundTask();

                // Wait for the worker task to terminate
                await WaitTaskHandleAsync(cancellationToken);

                ReleaseTaskHandle();
            }
            finally
            {
                // Notify the worker that it can perform the next task
                ReleaseOperationalWaitHandle();
            }
        }

        public void Dispose()
        {
            disposed = true;

            // A runner already cleared by Cancel is not disposed here; only the one still
            // referenced is.
            currentTaskRunner?.Dispose();

            operationalHandle.Dispose();
            taskHandle.Dispose();
        }


        private static TimeSpan GetTimeLeft(TimeSpan time, TimeSpan timeSpent)
        {
            // Clamped at zero because the first wait may already have used up the whole timeout. A
            // zero timeout then becomes a single non-blocking attempt.
            if (time == Timeout.InfiniteTimeSpan)
                return time;

            TimeSpan timeLeft = time - timeSpent;

            return timeLeft >= TimeSpan.Zero ? timeLeft : TimeSpan.Zero;
        }

        /// <summary>
        /// This method is only called after the task handler has been retrieved.
        /// For that reason, the task handler must also be released if one of the following
        /// prerequisites for starting a task are not fulfilled.
        /// </summary>
        private void StartNewBackgroundTask(CancellationToken cancellationToken)
        {
            try
            {
                // The wrapper releases taskHandle when the job ends in any way, so the handle's
                // state always follows the job's lifetime.
                async Task constantStatusTaskFactory(CancellationToken token)
                {
                    try
                    {
                        await taskFactory(token);
                    }
                    finally
                    {
                        ReleaseTaskHandle();
                    }
                }

                // Any exception from creating the runner, including an already-cancelled token,
                // reaches the catch below. That catch frees the handle the caller acquired, so a
                // failed start never leaves the task marked as running.
                currentTaskRunner?.Dispose();
                currentTaskRunner = BackgroundTaskRunner.StartNew(constantStatusTaskFactory, Name, errorHandler, cancellationToken);
            }
            catch (Exception)
            {
                ReleaseTaskHandle();

                throw;
            }
        }

        private void CancelCurrentBackgroundTask()
        {
            if (currentTaskRunner is null)
                return;

            // Dispose cancels the runner's job before it frees the token sources.
            currentTaskRunner.Dispose();
            // The reference is dropped right after cancelling, so a second Cancel or Restart does
            // nothing to the old runner, and Dispose no longer reaches it.
            currentTaskRunner = null;
        }


        #region [Semaphore wrapper]

        private void WaitOperationalHandle(TimeSpan timeout, CancellationToken cancellationToken)
        {
            // Cancellation of the token throws OperationCanceledException instead of returning
            // false. Only an expired timeout leads to the TimeoutException.
            if (!operationalHandle.Wait(timeout, cancellationToken))
            {
                throw new TimeoutException($"The administrative operations of the background task took longer than expected ({timeout:g}).");
            }
        }

        private async Task WaitOperationalHandleAsync(CancellationToken cancellationToken)
        {
            await operationalHandle.WaitAsync(cancellationToken);
        }

        private void WaitTaskHandle(TimeSpan timeout, CancellationToken cancellationToken)
        {
            if (!taskHandle.Wait(timeout, cancellationToken))
            {
                throw new TimeoutException($"The background task took longer than expected ({timeout:g}).");
            }
        }

        private async Task WaitTaskHandleAsync(CancellationToken cancellationToken)
        {
            await taskHandle.WaitAsync(cancellationToken);
        }

        private void GetOrThrowTaskHandle(CancellationToken cancellationToken)
        {
            // A zero timeout makes this a non-blocking check: if a job already holds the handle,
            // Start fails at once instead of queuing behind it.
            if (!taskHandle.Wait(TimeSpan.Zero, cancellationToken))
            {
                throw new InvalidOperationException("A background task has already been started.");
            }
        }

        private async Task GetOrThrowTaskHandleAsync(CancellationToken cancellationToken)
        {
            if (!await taskHandle.WaitAsync(TimeSpan.Zero, cancellationToken))
            {
                throw new InvalidOperationException("A background task has already been started.");
            }
        }

        private void ReleaseOperationalWaitHandle()
        {
            // Needs no guard against SemaphoreFullException: every call is in a finally block that
            // runs only after the same call acquired the handle, so the count is 0 here.
            operationalHandle.Release();
        }

        private void ReleaseTaskHandle()
        {
            // The guard is needed because the handle can be released both by the job's finally
            // block and by Wait or Cancel. A release while the count is already 1 would throw, as
            // would one after Dispose, when a cancelled job's finally block comes too late.
            if (!disposed && taskHandle.CurrentCount == 0)
            {
                taskHandle.Release();
            }
        }

        #endregion
    }
}
