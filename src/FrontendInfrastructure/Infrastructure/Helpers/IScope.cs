using System;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Tool for ensuring that a scope encapsulated execution will eventually exit.
    /// </summary>
    public interface IScope : IDisposable
    {
        /// <summary>
        /// Determines if the scope has been entered.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Exits the scope without waiting for it to be disposed of (at the end of the corresponding 'using' block).
        /// </summary>
        void Exit();
    }
}
