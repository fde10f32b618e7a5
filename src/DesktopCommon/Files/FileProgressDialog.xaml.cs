/*
 * Shows a file operation in a progress window. The caller supplies the work, a success callback
 * and the expected byte count, and loading the window starts the work on a background task. The
 * work reports through ProgressChanged, SetProgressRange and ReportError, each of which is
 * marshalled to the UI thread with Dispatcher.Invoke. When the task ends, OnFinished runs on the
 * UI thread.
 */
using Frontend.Infrastructure;
using Frontend.Infrastructure.Documents;
using Frontend.WPF.Dialogs;
using Infrastructure;
using Infrastructure.ORM;
using Languages;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DI = Frontend.Infrastructure.DI;

namespace Desktop.Common.Files
{
    /// <summary>
    /// Interaction logic for FileProgressDialog.xaml
    /// </summary>
    public partial class FileProgressDialog : DialogWindow, IFileProgress
    {
        /// <summary>
        /// Work to run off the UI thread; its bool result decides whether onSuccess runs.
        /// </summary>
        private Func<bool> onShow;
        private Action onSuccess;
        private long maxSize;
        private Task<bool> task;

        public FileProgressDialog(Window owner) : base(owner)
        {
            InitializeComponent();
            Loaded += FileProgressDialogLoaded;
        }

        /// <summary>
        /// Call this before the window is shown, because the Loaded handler starts onShow. The byte
        /// count becomes both the bar maximum and the total in the text.
        /// </summary>
        public void SetUpDialogWith(Func<bool> onShowAction, Action onSuccessAction, long fileSize)
        {
            onShow = onShowAction;
            onSuccess = onSuccessAction;
            maxSize = fileSize;

            progressBar.Maximum = maxSize;
        }

        public void ShowError()
        {
        }

        /// <summary>
        /// Safe to call from the worker thread: Dispatcher.Invoke blocks the caller until the error
        /// has been presented and the window has closed.
        /// </summary>
        public void ReportError(string message, string details)
        {
            Dispatcher.Invoke(() =>
            {
                DI.Container.Instance.Get<Frontend.Controls.WPF.IErrorPresenter>().PresentError(Title, message, details);
                Close();
            });
        }

        public void ReportError(string message)
        {
            ReportError(message, string.Empty);
        }

        public void ProgressChanged(int progress)
        {
            Dispatcher.Invoke(() =>
            {
                progressBar.Value = progress;
                percentage.Text = GetTextForProgress(progress);
            });
        }

        /// <summary>
        /// Updating maxSize keeps the total in the text matched to the bar, and the text is redrawn
        /// at once from the current bar value.
        /// </summary>
        public void SetProgressRange(int range)
        {
            maxSize = range;

            Dispatcher.Invoke(() =>
            {
                progressBar.Maximum = range;
                percentage.Text = GetTextForProgress(Convert.ToInt64(progressBar.Value));
            });
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The token is created already cancelled, so this call does not leave the UI
                // thread waiting on a running task. The OperationCanceledException it raises is
                // swallowed before the window closes.
                task?.Wait(new System.Threading.CancellationToken(true));
            }
            catch (OperationCanceledException)
            {
            }

            Close();
        }

        /// <summary>
        /// For progress 512 and maxSize 2048, the text is both sizes formatted by FormatByteSize,
        /// joined by the localized LANG_OF word.
        /// </summary>
        private string GetTextForProgress(long progress)
        {
            return $"{FileSystemHelper.FormatByteSize(progress)} {Languages.Language.GetLang("LANG_OF")} {FileSystemHelper.FormatByteSize(maxSize)}";
        }

        private async void FileProgressDialogLoaded(object sender, RoutedEventArgs e)
        {
            task = new TaskFactory().StartNew(onShow);
            // Loaded runs on the UI thread, so FromCurrentSynchronizationContext captures the UI
            // context and OnFinished can touch controls directly.
            await task.ContinueWith(OnFinished, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void OnFinished(Task<bool> t)
        {
            // The window closes itself only after a successful true result; a false result
            // leaves it open, and a faulted task reports its error and closes.
            if (t.IsCompleted && !t.IsFaulted)
            {
                if (t.Result)
                {
                    onSuccess.Invoke();
                    Close();
                }
            }
            else if (t.IsFaulted)
            {
                // A faulted task always has its Exception set; the ?? only covers an exception
                // type whose Message returns null.
                ReportError(t.Exception.GetBaseException().Message ?? string.Empty, t.Exception.ToString());
            }
        }
    }
}
