using System;

namespace Frontend.Infrastructure.Helpers
{
    /// <summary>
    /// Runs a command's work so that its failures go to the program's error handling instead of
    /// escaping into WPF.
    /// </summary>
    public interface ISafeExecutor
    {
        void ExecuteSafely(Action action);

        bool ExecuteSafely(Func<bool> function);
    }
}
