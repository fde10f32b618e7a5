/*
 * Abstract desktop command that routes the base CanExecute and Execute through the executor
 * supplied by the subclass.
 */
using Desktop.Common.Commands;
using Frontend.Infrastructure.Helpers;
using Frontend.Infrastructure.Notification;

namespace AddIns.UI.Commands
{
    public abstract class ExternalDesktopCommand : DesktopCommand
    {
        private readonly ISafeExecutor safeExecutor;

        protected ExternalDesktopCommand(Mediator scope, ISafeExecutor safeExecutor) : base(scope)
        {
            // Unlike the delegate variants, the executor comes in through the constructor, not the
            // container.
            this.safeExecutor = safeExecutor;
        }

        public override bool CanExecute(object parameter)
        {
            return safeExecutor.ExecuteSafely(() => base.CanExecute(parameter));
        }

        public override void Execute(object parameter)
        {
            safeExecutor.ExecuteSafely(() => base.Execute(parameter));
        }
    }
}
