using System;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Commands
{
    /// <summary>
    /// Runs its work only once calls to Execute pause for half a second: each call cancels the
    /// wait or the run of the call before, so only the last value is worked on.
    /// </summary>
    public sealed class AsyncThrottlingCommand<T> : IDisposable
    {
        private static readonly TimeSpan Delay = TimeSpan.FromMilliseconds(500);

        private readonly Func<T, CancellationToken, Task> execute;
        private CancellationTokenSource pending;

        public AsyncThrottlingCommand(Func<T, CancellationToken, Task> execute)
        {
            this.execute = execute;
        }

        public async void Execute(T parameter)
        {
            var source = new CancellationTokenSource();
            Interlocked.Exchange(ref pending, source)?.Cancel();
            try
            {
                await Task.Delay(Delay, source.Token);
                await execute(parameter, source.Token);
            }
            catch (OperationCanceledException) when (source.IsCancellationRequested)
            {
            }
        }

        public void Dispose() => Interlocked.Exchange(ref pending, null)?.Cancel();
    }
}
