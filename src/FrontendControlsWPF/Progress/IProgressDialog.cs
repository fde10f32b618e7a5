using System;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Progress;

namespace Frontend.Controls.WPF.Progress;

/// <summary>
/// Factory to build a <see cref="IProgressWindow"/>
/// </summary>
public interface IProgressDialog
{
	/// <summary>
	/// Executes the specified action synchronously and waits for it to complete before returning. Shows <see cref="IProgressWindow"/> while the action is being executed.
	/// </summary>
	/// <param name="action">Action that is executed. takes an <see cref="IProgressNotifier"/> which can be used to report progress and takes a <see cref="CancellationToken"/> that must be observed inside the action.</param>
	void ShowDialog(Action<IProgressNotifier, CancellationToken> action);

	/// <summary>
	/// Executes the specified func synchronously and waits for it to complete before returning. Shows <see cref="IProgressWindow"/> while executing.
	/// </summary>
	/// <param name="func">Func to execute. Takes an <see cref="IProgressNotifier"/> which can be used to report progress and a <see cref="CancellationToken"/> that must be observed inside the func.</param>
	/// <param name="defaultResult">Value that is returned in case the operation gets canceled.</param>
	/// <typeparam name="TResult">Return type of <paramref name="func"/>.</typeparam>
	TResult ShowDialog<TResult>(
		Func<IProgressNotifier, CancellationToken, TResult> func,
		TResult defaultResult);

	/// <summary>
	/// The await of this function returns as soon as the specified operation completes, with a
	/// <see cref="IProgressWindow"/> window shown during that time.
	/// The task is wrapped in a <see cref="Task.Run(System.Action,CancellationToken)"/> call.
	/// The <paramref name="action"/> is executed immediately.
	/// </summary>
	/// <param name="action">
	/// Action that is executed. takes an <see cref="IProgressNotifier"/> which can be used to report progress and takes a <see cref="CancellationToken"/>.
	/// This <see cref="CancellationToken"/> must be observed if you want the task to be cancellable.
	/// </param>
	/// <param name="cancellationToken">Can be used to abort the task.</param>
	Task ShowDialogAsync(
		Action<IProgressNotifier, CancellationToken> action,
		CancellationToken cancellationToken = default);

	/// <summary>
	/// Runs the specified <see cref="Func{TResult}"/>on a separate background thread to not block the UI, and reports progress to the <see cref="IProgressWindow"/>.
	/// </summary>
	/// <param name="func">Func to execute. Takes an <see cref="IProgressNotifier"/> which can be used to report progress and a <see cref="CancellationToken"/> that must be observed inside the func.</param>
	/// <param name="defaultResult">Value that is returned in case the operation gets canceled.</param>
	/// <param name="cancellationToken">Can be used to abort the operation.</param>
	/// <typeparam name="TResult">Return type of <paramref name="func"/>.</typeparam>
	/// <returns>Value that <paramref name="func"/> returned or <paramref name="defaultResult"/> if canceled.</returns>
	Task<TResult> ShowDialogAsync<TResult>(
		Func<IProgressNotifier, CancellationToken, TResult> func,
		TResult defaultResult,
		CancellationToken cancellationToken = default);

	/// <summary>
	/// The await of this function returns as soon as the specified operation completes, with a
	/// <see cref="IProgressWindow"/> window shown during that time.
	/// The <paramref name="taskFactory"/> is executed immediately.
	/// </summary>
	/// <param name="taskFactory">Task to be awaited with the <see cref="IProgressWindow"/> opened. Takes an <see cref="IProgressNotifier"/> which can be used to report progress and takes a <see cref="CancellationToken"/>. This <see cref="CancellationToken"/> must be observed if you want the task to be cancellable.</param>
	/// <param name="cancellationToken">Can be used to abort the task.</param>
	Task ShowDialogAsync(
		Func<IProgressNotifier, CancellationToken, Task> taskFactory,
		CancellationToken cancellationToken = default);

	/// <summary>
	/// Runs the specified task on a separate background thread to not block the UI, and reports progress to the <see cref="IProgressWindow"/>.
	/// </summary>
	/// <param name="taskFactory">Task to be awaited with the <see cref="IProgressWindow"/> opened. Takes an <see cref="IProgressNotifier"/> which can be used to report progress and takes a <see cref="CancellationToken"/>. This <see cref="CancellationToken"/> must be observed if you want the task to be cancellable.</param>
	/// <param name="defaultResult">Value that is returned in case the operation gets canceled.</param>
	/// <param name="cancellationToken">Can be used to abort the operation.</param>
	/// <typeparam name="TResult">Result of <paramref name="taskFactory"/>.</typeparam>
	/// <returns>Value that is returned by <paramref name="taskFactory"/> at the end or <paramref name="defaultResult"/> if canceled.</returns>
	Task<TResult> ShowDialogAsync<TResult>(
		Func<IProgressNotifier, CancellationToken, Task<TResult>> taskFactory,
		TResult defaultResult,
		CancellationToken cancellationToken = default);
}
