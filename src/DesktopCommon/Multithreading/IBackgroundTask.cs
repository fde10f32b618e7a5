using System;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Multithreading
{
    /// <summary>
    /// A job that runs in the background, at most one run at a time, and can be restarted, awaited
    /// and cancelled.
    /// </summary>
    public interface IBackgroundTask : IDisposable
    {
        string Name { get; }

        bool IsRunning { get; }

        void Start(TimeSpan timeout, CancellationToken cancellationToken = default);

        Task StartAsync(CancellationToken cancellationToken = default);

        void Restart(TimeSpan timeout, CancellationToken cancellationToken = default);

        Task RestartAsync(CancellationToken cancellationToken = default);

        void Wait(TimeSpan timeout, CancellationToken cancellationToken = default);

        Task WaitAsync(CancellationToken cancellationToken = default);

        void Cancel(TimeSpan timeout, CancellationToken cancellationToken = default);

        Task CancelAsync(CancellationToken cancellationToken = default);
    }
}
