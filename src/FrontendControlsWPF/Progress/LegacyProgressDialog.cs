using System;
using System.Threading;
using System.Threading.Tasks;
using XSharp;

namespace Frontend.Controls.WPF.Progress
{
    /// <summary>
    /// Runs an operation while the legacy <see cref="ProgressBarDialog"/> is shown; the operation
    /// reports through <see cref="Current"/>, which is set only while it runs.
    /// </summary>
    public sealed class LegacyProgressDialog
    {
        private readonly ProgressBarDialog dialog;

        private LegacyProgressDialog(string title, LegacyProgressDialogSettings settings)
        {
            Settings = settings ?? new LegacyProgressDialogSettings();
            dialog = new ProgressBarDialog(__Usual._NIL);
            dialog.Caption = title;
        }

        /// <summary>The dialog of the operation that runs now.</summary>
        public static LegacyProgressDialog Current { get; private set; }

        public LegacyProgressDialogSettings Settings { get; }

        /// <summary>
        /// Shows the dialog with <paramref name="title"/>, runs <paramref name="action"/> and closes
        /// the dialog again, also when the action throws.
        /// </summary>
        public static void Execute(string title, Action action, LegacyProgressDialogSettings settings)
        {
            var previous = Current;
            var progress = new LegacyProgressDialog(title, settings);
            Current = progress;
            try
            {
                progress.dialog.Show(3);
                action();
            }
            finally
            {
                progress.dialog.EndDialog(1);
                Current = previous;
            }
        }

        /// <summary>
        /// Shows the dialog with <paramref name="title"/> and returns at once; <paramref name="func"/>
        /// runs in the background. When it ends the dialog closes and, on the caller's
        /// synchronization context where it has one, <paramref name="onSuccess"/> gets its result or
        /// <paramref name="onError"/> the error it threw.
        /// </summary>
        public static void NonModalExecute(string title, Func<object> func, Action<ProgressDialogResult> onSuccess, Action<ProgressDialogResult> onError, LegacyProgressDialogSettings settings)
        {
            var previous = Current;
            var progress = new LegacyProgressDialog(title, settings);
            Current = progress;
            progress.dialog.Show(3);
            var scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;
            Task.Run(func).ContinueWith(task =>
            {
                progress.dialog.EndDialog(1);
                Current = previous;
                if (task.IsFaulted)
                {
                    onError(new ProgressDialogResult(task.Exception.GetBaseException()));
                }
                else
                {
                    onSuccess(new ProgressDialogResult(task.Result));
                }
            }, scheduler);
        }

        /// <summary>Sets the bar to run over <paramref name="numberOfSteps"/> steps.</summary>
        public void StartProgress(int numberOfSteps)
        {
            dialog.Initialize(0, numberOfSteps, 1);
        }

        /// <summary>Moves the bar one step and shows <paramref name="message"/>.</summary>
        public void Step(string message)
        {
            dialog.AdvanceAndProgress(message);
        }

        /// <summary>Shows <paramref name="message"/> without moving the bar.</summary>
        public void Report(string message)
        {
            dialog.AppendProgress(message);
        }
    }
}
