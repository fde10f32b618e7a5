using System.Threading;
using System.Threading.Tasks;

namespace Infrastructure.Tasks
{
    public static class TaskExtensions
    {
        /// <summary>
        /// A source that is cancelled when the token is, or at the latest after the delay; the
        /// caller disposes it.
        /// </summary>
        public static CancellationTokenSource CancelAfter(this CancellationToken cancellationToken, int millisecondsDelay)
        {
            var source = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            source.CancelAfter(millisecondsDelay);
            return source;
        }

        /// <summary>
        /// Lets the task run on without waiting for it; a failure is logged instead of being left
        /// unobserved.
        /// </summary>
        public static void Ignore(this Task task)
        {
            task.ContinueWith(
                t => GaltenixLogger.LogError(typeof(TaskExtensions), "A task that was not waited for failed: {0}", t.Exception),
                TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
