/*
 * Reacts to a lost server connection. It lets the dialog service offer the user retries, and it
 * runs the application exit procedure if the dialog ends without a successful reconnect. The two
 * Reconnect overloads differ only in the delegate shape they forward. The isExitingApplication
 * flag makes any Reconnect call that arrives while the exit procedure is running return at once,
 * with no dialog and no second exit.
 */
using Frontend.Infrastructure.Connection;
using Infrastructure.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Connection
{
    public class ServerDisconnectedHandler : IServerDisconnectedHandler
    {
        private readonly IServerDisconnectedDialogService serverDisconnectedDialogService;
        private readonly IApplicationExitProcedure applicationExitProcedure;
        private bool isExitingApplication;

        public ServerDisconnectedHandler(
            IServerDisconnectedDialogService serverDisconnectedDialogService,
            IApplicationExitProcedure applicationExitProcedure)
        {
            this.serverDisconnectedDialogService = serverDisconnectedDialogService;
            this.applicationExitProcedure = applicationExitProcedure;
        }

        public void Reconnect(Func<bool> reconnectMethod)
        {
            // While exiting, this returns without showing a dialog or starting the exit again.
            if (isExitingApplication)
            {
                return;
            }
            var isReconnected = serverDisconnectedDialogService.ShowMessageUntilReconnected(reconnectMethod);

            if (isReconnected)
            {
                return;
            }

            ExitApplication();
        }

        public void Reconnect(Func<CancellationToken, Task<bool>> reconnectMethod)
        {
            if (isExitingApplication)
            {
                return;
            }

            var isReconnected = serverDisconnectedDialogService.ShowMessageUntilReconnected(reconnectMethod);

            if (isReconnected)
            {
                return;
            }

            ExitApplication();
        }

        private void ExitApplication()
        {
            // Set before the exit procedure runs, so nested disconnect reports during it are
            // ignored.
            isExitingApplication = true;

            try
            {
                applicationExitProcedure.ExitApplication("galteNix was unable to reconnect after the connection was lost.");
            }
            finally
            {
                // Reset in finally, so if the exit procedure returns or throws, later disconnects
                // prompt again.
                isExitingApplication = false;
            }
        }
    }
}
