/*
 * Shows a WPF progress window and runs a caller's work through a BackgroundProgressExecuter,
 * either non-modally with Show or modally with ShowDialog. Reports from the work arrive through
 * two Progress<T> callbacks, which merge them with the last known value and message and push the
 * result to the title, the texts, the progress bar and a log list that puts the newest entry
 * first. Every run goes through OnProgressStarting and then OnProgressCompleted, and the second
 * runs even when the work throws. When the run ends, the window closes itself only if
 * CloseAutomatically is set and no error was logged. Otherwise it stays open with a close button.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Frontend.Controls.WPF.Extensions;
using Frontend.Infrastructure.Progress;
using Infrastructure.Extensions;
using Languages;

namespace Frontend.Controls.WPF.Progress
{
    using Progress = Frontend.Infrastructure.Progress.Progress;

    /// <summary>
    /// Interaction logic for BackgroundProgressDialog.xaml
    /// </summary>
    public partial class BackgroundProgressDialog : Window, IDisposable
    {
        /// <summary>
        /// Delegates from these options format every piece of text shown. Its flags decide which
        /// controls are visible.
        /// </summary>
        private readonly ProgressDialogOptions options;
        private readonly BackgroundProgressExecuter backgroundProgressExecuter;
        private readonly System.Collections.ObjectModel.ObservableCollection<TextBlock> logs;
        /// <summary>
        /// The latest merged bar value and the latest message are kept so that each report of one
        /// kind is combined with the last report of the other kind.
        /// </summary>
        private ProgressValue currentProgressValue;
        private ProgressMessage currentProgressMessage;
        /// <summary>
        /// Added back to the window height when the log list is shown. It starts at 150 for the
        /// first show, and HideLogs replaces it with the list's actual height.
        /// </summary>
        private double lastLogViewHeight = 150;

        /// <summary>
        /// Set by CreateLog when an error message is logged. OnProgressCompleted reads it to keep
        /// the window open, and UpdateProgressBar reads it to choose the bar colour.
        /// </summary>
        private bool hasErrors;

        internal BackgroundProgressDialog(ProgressDialogOptions options)
        {
            this.options = options;
            
            // Progress<T> instances built here post their callbacks to the synchronization context
            // that is current during construction, so UI updates happen on that context.
            var progressNotifier = new ProgressNotifier(CreateProgressBarNotifier(), CreateProgressMessageNotifier());
            backgroundProgressExecuter = new BackgroundProgressExecuter(progressNotifier);

            InitializeComponent();

            logs = new System.Collections.ObjectModel.ObservableCollection<TextBlock>();
            LogList.ItemsSource = logs;

            // Each formatter is called once with a default Progress so that the title and texts
            // have their initial content before any report arrives.
            UpdateTitle(default);
            UpdateMainMessage(default);
            UpdateProgressMessage(default);

            ProgressBarContainer.Visibility = options.ShowProgressBar ? Visibility.Visible : Visibility.Collapsed;

            UpdateProgressBarMessage(default);

            ShowLogButton.Visibility = options.ShowLogs ? Visibility.Visible : Visibility.Collapsed;
            CancelButton.Visibility = options.ShowCancelButton ? Visibility.Visible : Visibility.Collapsed;
        }

        public bool IsCancelled { get; private set; }

        public bool IsCompleted { get; private set; }

        /// <summary>
        /// The window is shown non-modally and the action then runs through the synchronous
        /// executer path on the calling thread. The action is wrapped to return true so the generic
        /// RunProgress can be reused.
        /// </summary>
        public void ShowWindowAndExecute(Action<IProgressNotifier, CancellationToken> action)
        {
            Show();
            
            RunProgress((notifier, c) =>
            {
                action(notifier, c);
                return true;
            }, true);
        }

        public Task ShowWindowAndExecuteAsync(Func<IProgressNotifier, CancellationToken, Task> taskFactory,
            CancellationToken cancellationToken = default)
        {
            Show();

            return RunProgressAsync(async (notifier, ct) =>
            {
                await taskFactory(notifier, ct).ConfigureAwait(false);
                return true;
            }, true, cancellationToken);
        }

        public Task<TResult?> ShowWindowAndExecuteAsync<TResult>(Func<IProgressNotifier, CancellationToken, Task<TResult>> taskFactory, TResult? defaultResult, CancellationToken cancellationToken = default)
        {
            Show();
            
            return RunProgressAsync(taskFactory, defaultResult, cancellationToken);
        }

        public void ShowDialogAndExecute(Action<IProgressNotifier, CancellationToken> action)
        {
            ShowDialogAndExecute((notifier, c) =>
            {
                action(notifier, c);
                return true;
            }, true);
        }

        /// <summary>
        /// ShowDialog blocks until the window closes, so the work is started from the Loaded
        /// handler. The local function writes to the captured result, which is returned after the
        /// dialog ends. If the window closes before Loaded fires, defaultResult is returned.
        /// </summary>
        public TResult? ShowDialogAndExecute<TResult>(Func<IProgressNotifier, CancellationToken, TResult?> function, TResult? defaultResult)
        {
            TResult? result = defaultResult;

            this.Loaded += OnLoaded;
            ShowDialog();
            // The handler is detached so that a later Loaded event cannot run the operation again.
            this.Loaded -= OnLoaded;

            return result;

            void OnLoaded(object sender, EventArgs args)
            {
                result = RunProgress((notifier, cancellationToken) => function(notifier, cancellationToken),
                    defaultResult);
            }
        }

        public Task ShowDialogAndExecuteAsync(Func<IProgressNotifier, CancellationToken, Task> taskFactory,
            CancellationToken cancellationToken = default)
        {
            return ShowDialogAndExecuteAsync(async (notifier, c) =>
            {
                await taskFactory(notifier, c).ConfigureAwait(false);
                return true;
            }, true, cancellationToken);
        }

        public async Task<TResult?> ShowDialogAndExecuteAsync<TResult>(Func<IProgressNotifier, CancellationToken, Task<TResult>> taskFactory, TResult? defaultResult, CancellationToken cancellationToken = default)
        {
            // The Loaded handler assigns this task. It is awaited only after ShowDialog returns,
            // which happens when OnProgressCompleted closes the window or when the user closes it.
            Task<TResult?>? task = null;

            this.Loaded += OnLoaded;
            ShowDialog();
            this.Loaded -= OnLoaded;

            // Null here means Loaded never fired before the dialog closed, so no work was started.
            if (task == null)
            {
                throw new InvalidOperationException("The progress task was null");
            }

            try
            {
                return await task.ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Any failure, cancellation included, is rethrown wrapped in
                // InvalidOperationException with the original as the inner exception.
                throw new InvalidOperationException("An exception occurred while executing a background progress operation.", e);
            }

            void OnLoaded(object sender, EventArgs args)
            {
                task = RunProgressAsync(taskFactory, defaultResult, cancellationToken);
            }
        }

        public void Dispose()
        {
            // Only the executer is released. The window itself is not closed here.
            backgroundProgressExecuter.Dispose();
        }

        private TResult? RunProgress<TResult>(Func<IProgressNotifier, CancellationToken, TResult?> operation,
            TResult? defaultResult)
        {
            OnProgressStarting();

            try
            {
                return backgroundProgressExecuter.Execute(operation, defaultResult);
            }
            finally
            {
                // Placed in finally so the window reaches its end state whether the operation
                // returns or throws.
                OnProgressCompleted();
            }
        }

        private async Task<TResult?> RunProgressAsync<TResult>(
            Func<IProgressNotifier, CancellationToken, Task<TResult?>> taskFactory, TResult? defaultResult, CancellationToken cancellationToken)
        {
            OnProgressStarting();

            try
            {
                return await backgroundProgressExecuter.ExecuteAsync(taskFactory, defaultResult, cancellationToken);
            }
            finally
            {
                OnProgressCompleted();
            }
        }

        private void OnProgressStarting()
        {
            ProgressBar.IsIndeterminate = true;

            HideCloseButton();

            if (options.ShowCancelButton)
            {
                ShowCancelButton();
            }
        }

        /// <summary>
        /// When the window is not closed automatically, the cancel button and bar are removed and a
        /// close button is offered, so the user can still read an error or the log.
        /// </summary>
        private void OnProgressCompleted()
        {
            ProgressBar.IsIndeterminate = false;

            if (options.CloseAutomatically && !hasErrors)
            {
                Close();
            }
            else
            {
                HideCancelButton();
                ProgressBarContainer.Visibility = Visibility.Collapsed;
                ShowCloseButton();
            }
        }

        private Progress<ProgressMessage> CreateProgressMessageNotifier()
        {
            return new Progress<ProgressMessage>(progressMessage =>
            {
                currentProgressMessage = progressMessage;

                var progress = new Progress(currentProgressValue, currentProgressMessage);

                OnProgressChanged(progress);
            });
        }

        private Progress<ProgressValue> CreateProgressBarNotifier()
        {
            return new Progress<ProgressValue>(progressValue =>
            {
                // Null bounds in a report keep the previous bounds. The maximum is then raised to
                // at least Current. Example: the previous value is min 0, current 5, max 10, and a
                // report arrives with Current 12 and no bounds. The result is min 0, current 12,
                // max 12. If no maximum was ever given, it stays null.
                double? minimum = progressValue.Minimum ?? currentProgressValue.Minimum;
                double? maximum = progressValue.Maximum ?? currentProgressValue.Maximum;

                if (maximum != null)
                {
                    //make sure max is valid if only current is updated
                    maximum = Math.Max(progressValue.Current, maximum.Value);
                }

                currentProgressValue = new ProgressValue(minimum, progressValue.Current, maximum);

                var progress = new Progress(currentProgressValue, currentProgressMessage);

                OnProgressChanged(progress);
            });
        }

        private void OnProgressChanged(Progress progress)
        {
            UpdateTitle(progress);
            UpdateMainMessage(progress);
            UpdateProgressMessage(progress);
            
            // Title and texts are updated for every report, but the bar is touched only when it is
            // enabled in the options.
            if (options.ShowProgressBar)
            {
                UpdateProgressBar(progress);
            }

            UpdateProgressBarMessage(progress);
            UpdateLogs(progress);
        }

        /// <summary>
        /// Entries go in at index 0, so the newest entry is shown first.
        /// </summary>
        private void UpdateLogs(Progress progress)
        {
            // Reports with an empty message, such as reports that only carry a bar value, add no
            // log entry.
            if (progress.Message.IsEmpty)
            {
                return;
            }

            if (options.ShowLogsIfErrors)
            {
                if (progress.Message.Type == ProgressMessageType.Error)
                {
                    ShowLogs();
                }
            }

            // CreateLog is called before the duplicate check and sets hasErrors as a side effect.
            // An error that repeats the newest entry therefore still marks the run as failed.
            TextBlock log = CreateLog(progress);

            TextBlock? newest = logs.FirstOrDefault();
            // Only the rendered text is compared. The default format includes the time to the
            // millisecond, so the same message reported at another time is usually kept.
            if (newest != null && newest.Text == log.Text)
            {
                return;
            }

            logs.Insert(0, log);
        }

        private void UpdateTitle(Progress progress)
        {
            Title = options.Title(progress);
        }

        private void UpdateMainMessage(Progress progress)
        {
            string message = options.MainMessage(progress);

            if (options.EnableHyperlinks)
            {
                MainMessageTextBlock.SetTextWithHyperlinks(message);
            }
            else
            {
                MainMessageTextBlock.Text = message;
            }

            MainMessageTextBlock.ToolTip = message;
            // A blank message collapses the block so that it takes no space in the layout.
            MainMessageTextBlock.Visibility = message.IsNullOrWhiteSpace() ? Visibility.Collapsed : Visibility.Visible;
        }


        private void UpdateProgressMessage(Progress progress)
        {
            string message = options.Message(progress);
            if (options.EnableHyperlinks)
            {
                ProgressMessageTextBlock.SetTextWithHyperlinks(message);
            }
            else
            {
                ProgressMessageTextBlock.Text = message;
            }

            ProgressMessageTextBlock.ToolTip = message;
            ProgressMessageTextBlock.Visibility = message.IsNullOrWhiteSpace() ? Visibility.Collapsed : Visibility.Visible;
            // Any message type other than Information is drawn in red.
            ProgressMessageTextBlock.Foreground = progress.Message.Type == ProgressMessageType.Information ? Brushes.Black : Brushes.Red;
        }

        private void UpdateProgressBarMessage(Progress progress)
        {
            ProgressBarMessage.Text = options.ProgressBarMessage(progress);
            ProgressBarMessage.Visibility = ProgressBarMessage.Text.IsNullOrWhiteSpace() ? Visibility.Collapsed : Visibility.Visible;
        }

        private void UpdateProgressBar(Progress progress)
        {
            // The bar spins while the value is zero or at its minimum, and shows real progress
            // after that.
            ProgressBar.IsIndeterminate = progress.Value.IsZero || progress.Value.IsMinimum;
            ProgressBar.Value = progress.Value.Current;
            // A null bound in the report leaves the control's current bound unchanged.
            ProgressBar.Minimum = progress.Value.Minimum ?? ProgressBar.Minimum;
            ProgressBar.Maximum = progress.Value.Maximum ?? ProgressBar.Maximum;

            // A cancelled run turns the bar grey unless an error was logged. Otherwise an error
            // message turns it red, and any other message leaves the colour unchanged.
            if (IsCancelled && !hasErrors)
            {
                ProgressBar.Foreground = Brushes.Gray;
            }
            else if (progress.Message.Type == ProgressMessageType.Error)
            {
                ProgressBar.Foreground = Brushes.Red;
            }
        }

        private TextBlock CreateLog(Progress progress)
        {
            var textblock = new TextBlock();
            string text = options.LogMessage(progress);
            // A null result from the LogMessage formatter falls back to the message time (hours,
            // minutes, seconds and milliseconds) followed by the text.
            textblock.Text = text ?? $"{progress.Message.DateTime:HH:mm:ss.fff}: {progress.Message.Text}";

            if (progress.Message.Type == ProgressMessageType.Error)
            {
                textblock.Foreground = new SolidColorBrush(Colors.Red);
                hasErrors = true;
            }

            if (!progress.Message.Details.IsNullOrWhiteSpace())
            {
                // The details are shown as a tooltip, and CopyLog_Click adds them to the copied
                // text.
                textblock.ToolTip = progress.Message.Details;
            }

            return textblock;
        }

        private void ShowCancelButton()
        {
            CancelButton.Visibility = Visibility.Visible;
        }

        private void HideCancelButton()
        {
            CancelButton.Visibility = Visibility.Collapsed;
        }

        private void ShowCloseButton()
        {
            CloseButton.Visibility = Visibility.Visible;
        }

        private void HideCloseButton()
        {
            CloseButton.Visibility = Visibility.Collapsed;
        }

        private void ShowCopyLogButton()
        {
            CopyLogButton.Visibility = Visibility.Visible;
        }

        private void HideCopyLogButton()
        {
            CopyLogButton.Visibility = Visibility.Collapsed;
        }

        private void HideLogs()
        {
            if (LogList.Visibility == Visibility.Collapsed)
            {
                return;
            }

            // The window shrinks by the list's actual height, and that height is stored for
            // ShowLogs. Example: a 400-high window with a 180-high list becomes 220. Showing the
            // list again sets it back to 220 + 180 = 400.
            lastLogViewHeight = LogList.ActualHeight;
            Height = ActualHeight - lastLogViewHeight;

            LogList.Visibility = Visibility.Collapsed;
            ShowLogButton.Visibility = Visibility.Visible;
            ShowLogTextBlock.Text = Languages.Language.GetLang("LANG_SHOW_LOG");
            HideCopyLogButton();
        }

        private void ShowLogs()
        {
            if (LogList.Visibility == Visibility.Visible)
            {
                return;
            }

            LogList.Visibility = Visibility.Visible;
            ShowLogButton.Visibility = Visibility.Visible;
            ShowLogTextBlock.Text = Languages.Language.GetLang("LANG_HIDE_LOG");
            Height = ActualHeight + lastLogViewHeight; //update main window height with new log size
            ShowCopyLogButton();
        }

        /// <summary>
        /// Closing the window requests cancellation of any running work. The close is not held
        /// back, so the window closes without waiting for the cancellation to finish.
        /// </summary>
        private async void Dialog_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            await backgroundProgressExecuter.CancelAsync(default);
        }

        private void ShowLogButton_Click(object sender, RoutedEventArgs e)
        {
            if (LogList.Visibility == Visibility.Visible)
            {
                HideLogs();
            }
            else
            {
                ShowLogs();
            }
        }

        private async void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // IsCancelled is set and the bar turns grey at once, before the cancellation finishes,
            // so reports that arrive meanwhile keep the grey colour.
            BusyIndicator.Visibility = Visibility.Visible;
            ProgressBar.Foreground = Brushes.Gray;
            CancelButton.IsEnabled = false;
            IsCancelled = true;

            try
            {
                // The cancellation runs on a thread-pool thread, and the code after await resumes
                // on the UI context. If it throws, the cancel button stays visible, no close
                // button is shown, and the exception escapes this async void handler.
                await Task.Run(() => backgroundProgressExecuter.CancelAsync(default));

                HideCancelButton();
                ShowCloseButton();
            }
            finally
            {
                // Placed in finally so the busy indicator is hidden and the button enabled again
                // even if the cancellation fails.
                BusyIndicator.Visibility = Visibility.Collapsed;
                CancelButton.IsEnabled = true;
            }
        }

        private void CopyLog_Click(object sender, RoutedEventArgs e)
        {
            // The text is copied in list order, newest first. Details from the tooltip go on their
            // own line under each entry.
            var builder = new StringBuilder();

            foreach (TextBlock log in logs)
            {
                builder.Append(log.Text);

                if (log.ToolTip != null)
                {
                    builder.Append(Environment.NewLine);
                    builder.Append(log.ToolTip);
                }

                builder.Append(Environment.NewLine);
            }

            Clipboard.SetDataObject(builder.ToString());
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void LogList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting an entry wraps its text so the full message can be read. Deselecting it
            // returns the entry to a single line.
            foreach (TextBlock textBlock in e.AddedItems.OfType<TextBlock>())
            {
                textBlock.TextWrapping = TextWrapping.Wrap;
            }

            foreach (TextBlock textBlock in e.RemovedItems.OfType<TextBlock>())
            {
                textBlock.TextWrapping = TextWrapping.NoWrap;
            }
        }
    }
}
