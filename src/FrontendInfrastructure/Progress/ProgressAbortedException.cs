using System;

namespace Frontend.Infrastructure.Progress
{
    /// <summary>
    /// Thrown by an operation to stop quietly; the progress executer then returns the default
    /// result.
    /// </summary>
    public class ProgressAbortedException : Exception
    {
        public ProgressAbortedException()
        {
        }

        public ProgressAbortedException(string message)
            : base(message)
        {
        }
    }
}
