/*
 * Runs caller work while showing a progress dialog, through either the dialog's window entry
 * points or its dialog entry points, in synchronous and asynchronous forms. Configuration calls
 * store shared state, an options object and an optional owner, that every later show call reuses.
 * Each show call builds a fresh dialog from that state, hands the work to it and disposes it when
 * the work ends. Delegates that return plain values are wrapped in Task.Run so they run on the
 * thread pool, while task factories are passed through unchanged. Owner assignment falls back to
 * the application's main window and tolerates a window that cannot own the dialog yet.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Progress;
using Infrastructure.Extensions;

namespace Frontend.Controls.WPF.Progress
{
	public class BackgroundProgressDialogService : IBackgroundProgressDialogService, IProgressDialogBuilder<IBackgroundProgressDialogService>, Frontend.Infrastructure.Progress.IProgressDialogService, IProgressWindow, IProgressDialog
	{
		private readonly IGaltenixClientApplication? application;
		/// <summary>
		/// One options instance lives as long as the service and is handed to each dialog this
		/// service creates.
		/// </summary>
		private readonly ProgressDialogOptions options;
		/// <summary>
		/// Stays null until WithOwner is called; after that, the owner applies to every later
		/// dialog.
		/// </summary>
		private System.Windows.Window? dialogOwner;

		public BackgroundProgressDialogService(IGaltenixClientApplication application)
		{
			this.application = application;
			options = new ProgressDialogOptions();
		}

		/// <summary>
		/// Each call runs the builder on the same options object, so settings from earlier calls
		/// remain unless the builder overwrites them. Returning this allows calls to be chained.
		/// </summary>
		public IBackgroundProgressDialogService WithOptions(Action<ProgressDialogOptions> optionsBuilder)
		{
			optionsBuilder.ThrowIfNull(nameof(optionsBuilder));
			optionsBuilder(options);
			return this;
		}

		/// <summary>
		/// These explicit implementations of the generic builder interface forward to the public
		/// methods, so both views change the same options and owner.
		/// </summary>
		Frontend.Infrastructure.Progress.IProgressDialogService IProgressDialogBuilder<Frontend.Infrastructure.Progress.IProgressDialogService>.WithOptions(Action<ProgressDialogOptions> optionsBuilder)
		{
			WithOptions(optionsBuilder);
			return this;
		}

		Frontend.Infrastructure.Progress.IProgressDialogService IProgressDialogBuilder<Frontend.Infrastructure.Progress.IProgressDialogService>.WithOwner(System.Windows.Window owner)
		{
			WithOwner(owner);
			return this;
		}

		public IBackgroundProgressDialogService WithOwner(System.Windows.Window owner)
		{
			owner.ThrowIfNull(nameof(owner));

			dialogOwner = owner;
			return this;
		}

		/// <summary>
		/// Unlike the async forms, the action goes to the dialog directly, with no Task.Run
		/// wrapper.
		/// </summary>
		public void ShowWindow(Action<IProgressNotifier, CancellationToken> action)
		{
			action.ThrowIfNull(nameof(action));

			using var dialog = CreateProgressDialog();
			dialog.ShowWindowAndExecute(action);
		}

		public async Task ShowWindowAsync(
			Action<IProgressNotifier, CancellationToken> action,
			CancellationToken cancellationToken = default)
		{
			action.ThrowIfNull(nameof(action));
			// A token that is already cancelled throws here, before any dialog is created or
			// shown.
			cancellationToken.ThrowIfCancellationRequested();

			// The using declaration keeps the dialog alive until the awaited work finishes and
			// disposes it afterwards.
			using var dialog = CreateProgressDialog();
			await dialog.ShowWindowAndExecuteAsync((n, c) => Task.Run(() => action(n, c), c), cancellationToken);
		}

		public async Task<TResult> ShowWindowAsync<TResult>(
			Func<IProgressNotifier, CancellationToken, TResult> func,
			TResult defaultResult,
			CancellationToken cancellationToken = default)
		{
			func.ThrowIfNull(nameof(func));
			cancellationToken.ThrowIfCancellationRequested();

			using var dialog = CreateProgressDialog();
			// Like the other ShowWindowAsync overloads, this one calls ShowWindowAndExecuteAsync
			// on the dialog.
			return await dialog.ShowWindowAndExecuteAsync(
				(n, c) => Task.Run(() => func(n, c), c),
				defaultResult,
				cancellationToken);
		}

		public async Task ShowWindowAsync(
			Func<IProgressNotifier, CancellationToken, Task> taskFactory,
			CancellationToken cancellationToken = default)
		{
			taskFactory.ThrowIfNull(nameof(taskFactory));
			cancellationToken.ThrowIfCancellationRequested();

			using var dialog = CreateProgressDialog();
			// The task factory is passed on as given, without a Task.Run wrapper.
			await dialog.ShowWindowAndExecuteAsync(taskFactory, cancellationToken);
		}

		public async Task<TResult> ShowWindowAsync<TResult>(
			Func<IProgressNotifier, CancellationToken, Task<TResult>> taskFactory,
			TResult defaultResult,
			CancellationToken cancellationToken = default)
		{
			taskFactory.ThrowIfNull(nameof(taskFactory));
			cancellationToken.ThrowIfCancellationRequested();

			using var dialog = CreateProgressDialog();
			return await dialog.ShowWindowAndExecuteAsync(taskFactory, defaultResult, cancellationToken);
		}

		public void ShowDialog(Action<IProgressNotifier, CancellationToken> action)
		{
			action.ThrowIfNull(nameof(action));

			using var dialog = CreateProgressDialog();
			dialog.ShowDialogAndExecute(action);
		}

		public TResult ShowDialog<TResult>(Func<IProgressNotifier, CancellationToken, TResult> func, TResult defaultResult)
		{
			func.ThrowIfNull(nameof(func));

			using var dialog = CreateProgressDialog();
			return dialog.ShowDialogAndExecute(func, defaultResult);
		}

		public async Task ShowDialogAsync(
			Action<IProgressNotifier, CancellationToken> action,
			CancellationToken cancellationToken = default)
		{
			action.ThrowIfNull(nameof(action));
			cancellationToken.ThrowIfCancellationRequested();

			using var dialog = CreateProgressDialog();
			// Here Task.Run gets the dialog's token c, so a cancel from the dialog also stops a
			// run that has not yet started.
			await dialog.ShowDialogAndExecuteAsync((n, c) => Task.Run(() => action(n, c), c), cancellationToken);
		}

		public async Task<TResult> ShowDialogAsync<TResult>(
			Func<IProgressNotifier, CancellationToken, TResult> func,
			TResult defaultResult,
			CancellationToken cancellationToken = default)
		{
			func.ThrowIfNull(nameof(func));
			cancellationToken.ThrowIfCancellationRequested();

			using var dialog = CreateProgressDialog();
			return await dialog.ShowDialogAndExecuteAsync(
				(n, c) => Task.Run(() => func(n, c), c),
				defaultResult,
				cancellationToken);
		}

		public async Task ShowDialogAsync(
			Func<IProgressNotifier, CancellationToken, Task> taskFactory,
			CancellationToken cancellationToken = default)
		{
			taskFactory.ThrowIfNull(nameof(taskFactory));
			cancellationToken.ThrowIfCancellationRequested();

			using var dialog = CreateProgressDialog();
			await dialog.ShowDialogAndExecuteAsync(taskFactory, cancellationToken);
		}

		public async Task<TResult> ShowDialogAsync<TResult>(
			Func<IProgressNotifier, CancellationToken, Task<TResult>> taskFactory,
			TResult defaultResult,
			CancellationToken cancellationToken = default)
		{
			taskFactory.ThrowIfNull(nameof(taskFactory));
			cancellationToken.ThrowIfCancellationRequested();

			using var dialog = CreateProgressDialog();
			return await dialog.ShowDialogAndExecuteAsync(taskFactory, defaultResult, cancellationToken);
		}

		private BackgroundProgressDialog CreateProgressDialog()
		{
			// CenterOwner places the dialog over its owner when TrySetOwnerOf succeeds.
			BackgroundProgressDialog dialog = new(options)
			{
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
			};

			TrySetOwnerOf(dialog);

			return dialog;
		}

		private void TrySetOwnerOf(System.Windows.Window dialog)
		{
			// A window cannot own itself, so a dialog that is the main window is left without an
			// owner.
			if (dialog == application!.MainWindow)
			{
				return;
			}

			try
			{
				// An explicit owner from WithOwner takes precedence; otherwise the application's
				// main window is used.
				dialog.Owner = dialogOwner ?? application.MainWindow;
			}
			catch (InvalidOperationException)
			{
				// Window not loaded
				return;
			}
		}
	}
}
