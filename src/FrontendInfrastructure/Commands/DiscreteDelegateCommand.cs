using System;
using System.Diagnostics.CodeAnalysis;

using Infrastructure.Extensions;

namespace Frontend.Infrastructure.Commands
{
    /// <summary>
    /// Provides a discrete version of the <see cref="DelegateCommand"/> class.
    /// </summary>
    public class DiscreteDelegateCommand : DiscreteDelegateCommand<object>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteDelegateCommand"/> class.
        /// </summary>
        /// <param name="execute">The delegate to execute.</param>
        /// <exception cref="ArgumentNullException"><paramref name="execute"/> cannot be null.</exception>
        public DiscreteDelegateCommand([DisallowNull] Action<object> execute)
            : base(execute)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteDelegateCommand"/> class.
        /// </summary>
        /// <param name="execute">The delegate to execute.</param>
        /// <exception cref="ArgumentNullException"><paramref name="execute"/> cannot be null.</exception>
        public DiscreteDelegateCommand([DisallowNull] Action execute)
            : base(execute)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteDelegateCommand"/> class.
        /// </summary>
        /// <param name="execute">The delegate to execute.</param>
        /// <param name="canExecute">The delegate to query for canExecute.</param>
        /// <exception cref="ArgumentNullException"><paramref name="execute"/> cannot be null.</exception>
        public DiscreteDelegateCommand([DisallowNull] Action<object> execute, [AllowNull] Predicate<object> canExecute)
            : base(execute, canExecute)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteDelegateCommand"/> class.
        /// </summary>
        /// <param name="execute">The delegate to execute.</param>
        /// <param name="canExecute">The delegate to query for canExecute.</param>
        /// <exception cref="ArgumentNullException"><paramref name="execute"/> cannot be null.</exception>
        public DiscreteDelegateCommand([DisallowNull] Action execute, [AllowNull] Func<bool> canExecute)
            : base(execute, canExecute)
        { }
    }

    /// <summary>
    /// Provides a discrete version of the <see cref="DelegateCommand{T}"/> class.
    /// </summary>
    /// <remarks>
    /// A <see cref="DiscreteDelegateCommand{T}"/> extends <see cref="DelegateCommand{T}"/> so that a command can only
    /// be executed one at a time. That is, if command's invocation started but is yet to complete, then 
    /// <see cref="ICommand.CanExecute(object)"/> indicates that the command cannot be executed.
    /// </remarks>
    /// <typeparam name="T">The type of parameter to be passed in when executing the command.</typeparam>
    public class DiscreteDelegateCommand<T> : DelegateCommand<T>
    {
        #region Fields

        /// <summary>
        /// Set only for the duration of a synchronous Execute call.
        /// </summary>
        private bool isExecuting;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteDelegateCommand{T}"/> class.
        /// </summary>
        /// <param name="execute">The delegate to execute.</param>
        /// <exception cref="ArgumentNullException"><paramref name="execute"/> cannot be null.</exception>
        public DiscreteDelegateCommand([DisallowNull] Action<T> execute)
            : base(execute)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteDelegateCommand{T}"/> class.
        /// </summary>
        /// <param name="execute">The delegate to execute.</param>
        /// <exception cref="ArgumentNullException"><paramref name="execute"/> cannot be null.</exception>
        public DiscreteDelegateCommand([DisallowNull] Action execute)
            : base(execute)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteDelegateCommand{T}"/> class.
        /// </summary>
        /// <param name="execute">The delegate to execute.</param>
        /// <param name="canExecute">The delegate to query for canExecute.</param>
        /// <exception cref="ArgumentNullException"><paramref name="execute"/> cannot be null.</exception>
        public DiscreteDelegateCommand([DisallowNull] Action<T> execute, [AllowNull] Predicate<T> canExecute)
            : base(execute, canExecute)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteDelegateCommand{T}"/> class.
        /// </summary>
        /// <param name="execute">The delegate to execute.</param>
        /// <param name="canExecute">The delegate to query for canExecute.</param>
        /// <exception cref="ArgumentNullException"><paramref name="execute"/> cannot be null.</exception>
        public DiscreteDelegateCommand([DisallowNull] Action execute, [AllowNull] Func<bool> canExecute)
            : base(execute, canExecute)
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Determines whether the command is currently executing; that is, the delegate wrapped by the command is currently
        /// being invoked.
        /// </summary>
        public bool IsExecuting
        {
            get => isExecuting;
            private set
            {
                // Raises CanExecuteChanged only on a real change, so bound controls are not
                // re-queried without need.
                if (isExecuting == value) return;

                isExecuting = value;
                RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override bool CanExecute([AllowNull] T parameter)
        {
            // Reports false while an execution is running, which is what keeps invocations one at
            // a time.
            return !IsExecuting && base.CanExecute(parameter);
        }

        /// <inheritdoc />
        public override void Execute([AllowNull] T parameter)
        {
            // A call made while the command is executing, including a reentrant call from inside
            // the delegate, returns without doing anything.
            if (!CanExecute(parameter)) return;
            try
            {
                // Setting the flag raises CanExecuteChanged, so bound controls disable before the
                // delegate runs.
                IsExecuting = true;
                ExecuteCore(parameter);
            }
            finally
            {
                // Clears the flag even when the delegate throws, so the command never stays
                // disabled. A delegate that starts async work returns early, so that work is not
                // covered by this guard.
                IsExecuting = false;
            }
        }

        #endregion
    }
}
