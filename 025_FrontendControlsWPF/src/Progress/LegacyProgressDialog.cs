using System;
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
            ((VO.Window)dialog).Caption = title;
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
                ((VO.Window)progress.dialog).Show(3);
                action();
            }
            finally
            {
                ((VO.DialogWindow)progress.dialog).EndDialog(1);
                Current = previous;
            }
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
