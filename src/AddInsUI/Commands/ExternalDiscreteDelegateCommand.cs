/*
 * Discrete counterpart of the safe delegate command: the four constructors forward to
 * DiscreteDelegateCommand, and both overrides hand the base logic to ExecuteSafely so every
 * evaluation and invocation passes through the executor.
 */
using System;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Helpers;

namespace AddIns.UI.Commands
{
    public class ExternalDiscreteDelegateCommand : DiscreteDelegateCommand
    {
        /// <summary>
        /// Taken from the global container in the field initializer, which runs before the base
        /// constructor, so registration must exist first.
        /// </summary>
        private readonly ISafeExecutor safeExecutor = Container.Instance.Get<ISafeExecutor>();

        public ExternalDiscreteDelegateCommand(Action<object> execute) : base(execute)
        {
        }

        public ExternalDiscreteDelegateCommand(Action execute) : base(execute)
        {
        }

        public ExternalDiscreteDelegateCommand(Action<object> execute, Predicate<object> canExecute) : base(execute,
            canExecute)
        {
        }

        public ExternalDiscreteDelegateCommand(Action execute, Func<bool> canExecute) : base(execute, canExecute)
        {
        }

        public override bool CanExecute(object parameter)
        {
            // Whatever bool ExecuteSafely returns becomes the enabled state seen by the bound
            // control.
            return safeExecutor.ExecuteSafely(() => base.CanExecute(parameter));
        }

        public override void Execute(object parameter)
        {
            safeExecutor.ExecuteSafely(() => base.Execute(parameter));
        }
    }
}
