using System;

using Infrastructure.Extensions;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Scope which will execute the provided callback upon exiting/disposing.
    /// </summary>
    public sealed class Scope : IScope
    {
        /// <summary>
        /// Runs once on the first Exit or Dispose.
        /// </summary>
        private readonly Action onExitCallback;

        /// <summary>
        /// <para>Do not use: Use the static 'Enter' method on the 'ScopeDelegate' class instead to create scopes.</para>
        /// Instantiates a new 'Scope' class and provides a callback which will be executed upon exiting or disposing.
        /// </summary>
        /// <param name="onExitCallback">The callback which should be executed upon exiting or disposing.</param>
        internal Scope(Action onExitCallback)
        {
            //Validate argument.
            onExitCallback.ThrowIfNull(nameof(onExitCallback));

            this.onExitCallback = onExitCallback;
            // A scope is active from construction, because its enter step has already run by the
            // time it is created.
            IsActive = true;
        }

        /// <summary>
        /// Indicates whether the 'Scope' has been entered and has not yet been exited or disposed.
        /// </summary>
        public bool IsActive { get; private set; }

        #region IScope Implementation

        /// <inheritdoc />
        public void Exit()
        {
            // Makes Exit idempotent; a second Exit or Dispose never runs the callback twice.
            if(!IsActive) return;
            
            // The callback runs before the flag is cleared, so if it throws the scope stays active
            // and a later Exit or Dispose will call it again.
            onExitCallback();
            IsActive = false;
        }
        #endregion
        
        #region IDisposable Implementation

        /// <inheritdoc />
        /// <remarks>
        /// This method has no effect on subsequent calls when the 'Scope' has been exited.
        /// </remarks>
        public void Dispose() => Exit();

        #endregion
    }
}
