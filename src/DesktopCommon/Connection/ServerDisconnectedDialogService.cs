/*
 * Shows the lost-connection dialog on the UI thread and reports whether the user got reconnected.
 * Both public overloads switch to the UI thread through IUiThread.Invoke and lead into one private
 * method. The synchronous Func<bool> form is wrapped with Task.Run so it matches the cancellable
 * async form. Each call gets a fresh dialog and view model from the factories. The reconnect
 * delegate is handed to the view model, and its IsReconnected flag, read after ShowModal, is the
 * result.
 */
using Frontend.Infrastructure.Threads;
using Frontend.WPF.Dialogs;
using Infrastructure.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Connection
{
    public class ServerDisconnectedDialogService : IServerDisconnectedDialogService
    {
        private readonly IUiThread uiThread;
        private readonly IDialogHelper dialogHelper;
        private readonly Func<ServerDisconnectedDialog> dialogFactory;
        private readonly Func<ServerDisconnectedViewModel> viewModelFactory;

        public ServerDisconnectedDialogService(
            IUiThread uiThread,
            IDialogHelper dialogHelper,
            Func<ServerDisconnectedDialog> dialogFactory,
            Func<ServerDisconnectedViewModel> viewModelFactory)
        {
            this.uiThread = uiThread;
            this.dialogHelper = dialogHelper;
            this.dialogFactory = dialogFactory;
            this.viewModelFactory = viewModelFactory;
        }

        public bool ShowMessageUntilReconnected(Func<bool> reconnectMethod)
        {
            reconnectMethod.ThrowIfNull(nameof(reconnectMethod));

            return uiThread.Invoke(() => ShowDisconnectDialogUntilConnected(ct => Task.Run(reconnectMethod, ct)));
        }

        public bool ShowMessageUntilReconnected(Func<CancellationToken, Task<bool>> reconnectMethod)
        {
            reconnectMethod.ThrowIfNull(nameof(reconnectMethod));

            return uiThread.Invoke(() => ShowDisconnectDialogUntilConnected(reconnectMethod));
        }

        private bool ShowDisconnectDialogUntilConnected(Func<CancellationToken, Task<bool>> reconnectMethod)
        {
            var dialog = dialogFactory();
            var viewModel = viewModelFactory();

            viewModel.ReconnectMethod = reconnectMethod;

            // IsReconnected is read only after ShowModal returns, and it stays false unless the
            // view model's reconnect attempt succeeded.
            dialogHelper.ShowModal(dialog, viewModel);

            return viewModel.IsReconnected;
        }
    }
}
