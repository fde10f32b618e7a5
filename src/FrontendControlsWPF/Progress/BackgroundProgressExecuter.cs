using System;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Progress;

namespace Frontend.Controls.WPF.Progress
{
	/// <summary>
	/// Class to execute a task in the background and report its progress.
	/// </summary>
	public sealed class BackgroundProgressExecuter : IDisposable
	{
		/// <summary>
		/// One slot: taken while the operation runs, and taken again by Cancel to wait until the
		/// operation has finished.
		/// </summary>
		private readonly SemaphoreSlim taskExecutingSemaphore;
		private readonly CancellationTokenSource cancellationTokenSource;
		private readonly IProgressNotifier progressNotifier;
		/// <summary>
		/// Set before the work starts so a second Execute or ExecuteAsync throws, even when the
		/// first one failed or was cancelled.
		/// </summary>
		private bool hasExecuted;
		private bool isDisposed;

		public BackgroundProgressExecuter(IProgressNotifier? progressNotifier = default)
		{
			this.progressNotifier = progressNotifier ?? ProgressNotifier.Empty;
			taskExecutingSemaphore = new SemaphoreSlim(initialCount: 1, maxCount: 1);
			cancellationTokenSource = new CancellationTokenSource();
		}

		/// <inheritdoc cref="ExecuteAsync{TResult}(System.Func{Frontend.Infrastructure.Progress.IProgressNotifier,System.Threading.CancellationToken,System.Threading.Tasks.Task{TResult}},TResult,System.Threading.CancellationToken)"/>
		public TResult Execute<TResult>(
			Func<IProgressNotifier, CancellationToken, TResult> operation,
			TResult defaultResult = default)
		{
			ThrowIfAlreadyExecuted();

			hasExecuted = true;

			// Only the internal source is linked here; this sync path takes no external token.
			using var linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationTokenSource.Token);
			try
			{
				// When the task is cancelled, it means that the user cancelled it. We should handle it quietly.
				taskExecutingSemaphore.Wait(linkedCancellationTokenSource.Token);
				return operation(progressNotifier, linkedCancellationTokenSource.Token);
			}
			catch (ProgressAbortedException)
			{
				return defaultResult;
			}
			catch (OperationCanceledException) when (cancellationTokenSource.IsCancellationRequested)
			{
				return defaultResult;
			}
			finally
			{
				Release();
			}
		}

		/// <summary>
		/// Executes an async operation and reports its progress on the provided <see cref="IProgressNotifier"/>.
		/// </summary>
		/// <remarks>
		/// This method handles task creation, error handling and task cancellation.
		/// There can only be one <see cref="BackgroundProgressExecuter.ExecuteAsync{TResult}(Func{IProgressNotifier, CancellationToken, Task{TResult}}, TResult, CancellationToken)"/> per instance.
		/// </remarks>
		/// <param name="taskFactory">Creates a <see cref="Task"/> that should handle the execution of the task.</param>
		/// <param name="defaultResult">Result returned if the task is cancelled.</param>
		/// <param name="cancellationToken">Cancels the whole task and kills it immediately. Should be considered in the implementation.</param>
		/// <typeparam name="TResult">Type of result for the given <paramref name="taskFactory"/>.</typeparam>
		/// <returns>Result of <paramref name="taskFactory"/>.</returns>
		/// <exception cref="InvalidOperationException">This executer has already been executed once.</exception>
		public async Task<TResult> ExecuteAsync<TResult>(
			Func<IProgressNotifier, CancellationToken, Task<TResult>> taskFactory,
			TResult defaultResult = default,
			CancellationToken cancellationToken = default)
		{
			ThrowIfAlreadyExecuted();

			hasExecuted = true;

			using var linkedCancellationTokenSource =
				CancellationTokenSource.CreateLinkedTokenSource(cancellationTokenSource.Token, cancellationToken);
			try
			{
				await taskExecutingSemaphore.WaitAsync(linkedCancellationTokenSource.Token);
				return await taskFactory(progressNotifier, linkedCancellationTokenSource.Token);
			}
			catch (ProgressAbortedException)
			{
				return defaultResult;
			}
			catch (OperationCanceledException) when (cancellationTokenSource.IsCancellationRequested)
			{
				return defaultResult;
			}
			finally
			{
				Release();
			}
		}

		/// <inheritdoc cref="Dispose"/>
		public async Task CancelAsync(CancellationToken cancellationToken = default)
		{
			// A second cancel returns at once and does not wait for the semaphore again.
			if (cancellationTokenSource.IsCancellationRequested)
			{
				return;
			}

			cancellationTokenSource.Cancel();

			// We know that the task is done when it can lock the semaphore again.
			await taskExecutingSemaphore.WaitAsync(cancellationToken);
			Release();
		}

		/// <summary>
		/// Disposes this instance. Will cancel the wrapped task if it hasn't executed/completed yet before disposing.
		/// Blocks current thread until the task is completed.
		/// </summary>
		public void Dispose()
		{
			// Blocks the calling thread until a running operation releases the semaphore; calling
			// it on the thread that operation needs can deadlock.
			if (isDisposed)
			{
				return;
			}

			isDisposed = true;
			Cancel();
			taskExecutingSemaphore.Dispose();
			cancellationTokenSource.Dispose();
		}

		private void ThrowIfAlreadyExecuted()
		{
			if (hasExecuted)
			{
				throw new InvalidOperationException("The executer has already executed.");
			}
		}

		/// <summary>
		/// The count check keeps Release from going above maxCount 1, which would throw
		/// SemaphoreFullException.
		/// </summary>
		private void Release()
		{
			if (taskExecutingSemaphore.CurrentCount == 0)
			{
				taskExecutingSemaphore.Release();
			}
		}

		private void Cancel()
		{
			if (!cancellationTokenSource.IsCancellationRequested)
			{
				cancellationTokenSource.Cancel();
			}

			// We know that the task is done when it can lock the semaphore again.
			taskExecutingSemaphore.Wait();
		}
	}
}
