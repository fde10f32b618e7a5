using System;
using Frontend.Infrastructure.BugReporting;

namespace Frontend.Infrastructure.Helpers
{
    /// <summary>
    /// Runs a command's work and hands its failures to the program's error handler; a failed check
    /// answers false.
    /// </summary>
    public class SafeExecutor : ISafeExecutor
    {
        private readonly Func<IErrorHandler> errorHandler;

        public SafeExecutor(Func<IErrorHandler> errorHandler)
        {
            this.errorHandler = errorHandler;
        }

        public void ExecuteSafely(Action action)
        {
            ExecuteSafely(() => { action(); return true; });
        }

        public bool ExecuteSafely(Func<bool> function)
        {
            try
            {
                return function();
            }
            catch (Exception exception)
            {
                errorHandler().HandleException(exception);
                return false;
            }
        }
    }
}
