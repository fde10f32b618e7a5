using System;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Threads
{
    /// <summary>
    /// Runs one asynchronous operation at a time: a new run cancels the one going on and starts
    /// once it has ended. A run cancelled because a newer one came ends quietly; a run cancelled
    /// through its caller's token throws as usual.
    /// </summary>
    public sealed class MonoTask<TArgument>
    {
        private readonly Func<TArgument, CancellationToken, Task> operation;
        private readonly object gate = new object();
        private CancellationTokenSource current;
        private Task running = Task.CompletedTask;

        public MonoTask(Func<TArgument, CancellationToken, Task> operation)
        {
            this.operation = operation ?? throw new ArgumentNullException(nameof(operation));
        }

        public async Task RunAsync(TArgument argument, CancellationToken cancellationToken = default)
        {
            Task previous;
            CancellationTokenSource source;
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (gate)
            {
                current?.Cancel();
                source = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                current = source;
                previous = running;
                running = done.Task;
            }

            try
            {
                try
                {
                    await previous;
                }
                catch (Exception)
                {
                    // The superseded run's failure was its own caller's to see.
                }

                await operation(argument, source.Token);
            }
            catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested && source.IsCancellationRequested)
            {
                // A newer run took over.
            }
            finally
            {
                lock (gate)
                {
                    if (ReferenceEquals(current, source))
                        current = null;
                }
                source.Dispose();
                done.SetResult(true);
            }
        }
    }
}
