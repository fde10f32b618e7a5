/*
 * Base for desktop commands that publish a RefreshArticlesEvent on the global messenger after they
 * execute.
 */
using Frontend.Infrastructure.Notification;
using static Frontend.Infrastructure.Notification.Messenger;
using Desktop.Common.Events;

namespace Desktop.Systems.Commands
{
    public abstract class SystemImportExportCommandBase : Common.Commands.DesktopCommand
    {
        protected SystemImportExportCommandBase(Mediator scope) : base(scope)
        {
            // Registering in the constructor gives every derived command this handler; the handler
            // ignores its argument.
            RegisterAfterExecuteHandler(_ => FireRefreshArticlesEvent());
        }

        private void FireRefreshArticlesEvent()
        {
            GlobalMessenger.Publish(new RefreshArticlesEvent());
        }
    }
}
