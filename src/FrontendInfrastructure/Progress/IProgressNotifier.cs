using System;

namespace Frontend.Infrastructure.Progress
{
    /// <summary>
    /// Lets a running operation report how far it is and what it is doing.
    /// </summary>
    public interface IProgressNotifier : IProgress<ProgressValue>, IProgress<ProgressMessage>
    {
        /// <summary>
        /// Sets the range and puts the current value at its start.
        /// </summary>
        void ReportProgressRange(double minimum, double maximum);
    }
}
