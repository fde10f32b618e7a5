using System;

namespace Frontend.Controls.WPF.Progress
{
    /// <summary>
    /// The outcome of an operation run behind a progress dialog: its result, or the error that
    /// made it fail.
    /// </summary>
    public sealed class ProgressDialogResult
    {
        public ProgressDialogResult(object result)
        {
            Result = result;
        }

        public ProgressDialogResult(Exception error)
        {
            Error = error;
            OperationFailed = true;
        }

        public object Result { get; }

        public bool OperationFailed { get; }

        public Exception Error { get; }
    }
}
