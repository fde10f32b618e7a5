using System;
using System.Threading.Tasks;

namespace Infrastructure.Tasks
{
    /// <summary>
    /// Runs asynchronous work to its end from synchronous code. The work starts on the thread
    /// pool, so a caller on a thread with a synchronization context (the UI thread) cannot
    /// deadlock on continuations that want to come back to it.
    /// </summary>
    public static class AsyncHelper
    {
        public static T RunSync<T>(Func<Task<T>> work)
        {
            return Task.Run(work).GetAwaiter().GetResult();
        }

        public static void RunSync(Func<Task> work)
        {
            Task.Run(work).GetAwaiter().GetResult();
        }
    }
}
