/*
 * Wraps the base DelegateCommand so both CanExecute and Execute run inside
 * ISafeExecutor.ExecuteSafely; the constructors only forward the action and optional predicate to
 * the base class.
 */
using System;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Helpers;

namespace AddIns.UI.Commands
{
    public class ExternalDelegateCommand : DelegateCommand
    {
        /// <summary>
        /// Resolved from the global container during each construction, so ISafeExecutor must be
        /// registered before any instance is created.
        /// </summary>
        private readonly ISafeExecutor safeExecutor = Container.Instance.Get<ISafeExecutor>();

        public ExternalDelegateCommand(Action<object> execute) : base(execute)
        {
        }

        public ExternalDelegateCommand(Action execute) : base(execute)
        {
        }

        public ExternalDelegateCommand(Action execute, Func<bool> canExecute) : base(execute, canExecute)
        {
        }

        public ExternalDelegateCommand(Action<object> execute, Predicate<object> canExecute) : base(execute, canExecute)
        {
        }

        public override bool CanExecute(object parameter)
        {
            // The bool returned by ExecuteSafely is passed straight back as the command's enabled
            // state.
            return safeExecutor.ExecuteSafely(() => base.CanExecute(parameter));
        }

        public override void Execute(object parameter)
        {
            safeExecutor.ExecuteSafely(() => base.Execute(parameter));
        }
    }
}
