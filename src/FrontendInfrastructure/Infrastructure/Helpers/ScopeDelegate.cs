using System;

using Infrastructure.Extensions;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// <para>Used to create a code scope which gives some guarantee about what order code will be executed in regards to the scope.</para>
    /// <para>The scoping mechanism works through the 'IDisposable' interface in combination with a new 'using' declaration of C# 8, which means that a scope ends when the disposed is disposed - similar to how the lock keyword works.</para>
    /// </summary>
    /// <example>
    /// This sample shows how the scoping mechanism can be used.
    /// <code>
    /// // Initialize scoping callbacks.
    /// Action onEnterCallback = () => { Console.WriteLine("Inside scope."); };
    /// Action onExitCallback = () => { Console.WriteLine("Outside scope."); };
    /// var scopeDelegate = new ScopeDelegate(onEnterCallback, onExitCallback);
    /// 
    /// // Begin the scope; the 'onEnterCallback' delegate is executed here.
    /// using var scope = scopeDelegate.Enter();
    /// 
    /// OtherMethod();
    /// 
    /// // When 'scope' is disposed at the end of the enclosing block, the 'onExitCallback' delegate is executed.
    /// </code>
    /// <b>NOTE:</b> Be aware of multi-threading context, because scopes are only thread safe when used on the same thread and in the same context.
    /// </example>
    public class ScopeDelegate
    {
        /// <summary>
        /// Held for reuse by the instance Enter method; the static overload takes its own pair
        /// instead.
        /// </summary>
        private readonly Action onEnterCallback;
        private readonly Action onExitCallback;

        /// <summary>
        /// Instantiates a new 'ScopeDelegate' and provides delegates which will be executed on entering and exiting.
        /// </summary>
        /// <param name="onEnterCallback">The delegate that will be executed upon entering the scope.</param>
        /// <param name="onExitCallback">The delegate that will be executed upon exiting the scope.</param>
        public ScopeDelegate(Action onEnterCallback, Action onExitCallback)
        {
            //Validate arguments.
            onEnterCallback.ThrowIfNull(nameof(onEnterCallback));
            onExitCallback.ThrowIfNull(nameof(onExitCallback));

            // Both callbacks are stored once and shared by every scope this instance creates.
            this.onEnterCallback = onEnterCallback;
            this.onExitCallback = onExitCallback;
        }

        /// <summary>
        /// Enters the scope and provdes delegates which will be executed upon entering and exiting.
        /// </summary>
        /// <param name="onEnterCallback">The delegate that will be executed upon entering the scope.</param>
        /// <param name="onExitCallback">The delegate that will be executed upon exiting the scope.</param>
        public static IScope Enter(Action onEnterCallback, Action onExitCallback)
        {
            //Validate arguments.
            onEnterCallback.ThrowIfNull(nameof(onEnterCallback));
            // Both callbacks are checked before either runs, so a null exit callback never leaves
            // the enter step done without a matching exit.
            onExitCallback.ThrowIfNull(nameof(onExitCallback));

            // The enter callback runs before the scope object exists, so if it throws no scope is
            // returned and the exit callback never runs.
            onEnterCallback();
            return new Scope(onExitCallback);
        }

        /// <summary>
        /// Enters the scope which will endure until the scope has been disposed or exited.
        /// </summary>
        /// <returns>A 'Scope' object whose lifetime indecates the lifetime of the scope.</returns>
        public IDisposable Enter()
        {
            // Each call runs the enter callback again and returns an independent scope, so nested
            // or repeated entries each run the exit callback once when disposed.
            onEnterCallback();
            return new Scope(onExitCallback);
        }
    }
}
