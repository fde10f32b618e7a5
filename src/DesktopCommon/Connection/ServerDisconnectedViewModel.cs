/*
 * Backs the lost-connection dialog. It runs the injected reconnect delegate when the user asks to
 * reconnect, and it closes with IsReconnected false when the user chooses Exit. ReconnectMethod
 * must be set before the command runs, and the dialog service sets it right after construction.
 * IsReconnecting, HasReconnectFailed and IsReconnected raise change notifications so the view can
 * show progress and the retry message. IsReconnected is also the value the dialog service returns
 * once the window closes.
 */
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModel;
using Languages;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Desktop.Common.Connection
{
    public class ServerDisconnectedViewModel : ViewModelBase
    {
        private bool isReconnecting;
        private bool isReconnected;
        private bool hasReconnectFailed;

        public ServerDisconnectedViewModel()
        {
            Header = Language.GetLang("LANG_CONNECTION_ERROR_HEADER");
            Message = Language.GetLang("LANG_LOST_CONNECTION_MESSAGE");
            FailMessage = Language.GetLang("LANG_RECONNECT_FAILED_SO_PLEASE_TRY_AGAIN");
            // ReconnectAsync has the (parameter, CancellationToken) shape that
            // AsyncDelegateCommand calls.
            ReconnectCommand = new AsyncDelegateCommand(ReconnectAsync);
            ExitCommand = new DelegateCommand(Exit);
        }

        public Func<CancellationToken, Task<bool>> ReconnectMethod { get; set; }

        public string Header { get; }
        public string Message { get; }
        public string FailMessage { get; }

        public bool HasReconnectFailed
        {
            get => hasReconnectFailed;
            private set => SetProperty(ref hasReconnectFailed, value);
        }

        public bool IsReconnecting
        {
            get => isReconnecting;
            private set => SetProperty(ref isReconnecting, value);
        }

        public bool IsReconnected
        {
            get => isReconnected;
            private set => SetProperty(ref isReconnected, value);
        }

        public ICommand ReconnectCommand { get; }

        public ICommand ExitCommand { get; }

        private async Task ReconnectAsync(object obj, CancellationToken cancellationToken)
        {
            if (ReconnectMethod == null)
            {
                throw new InvalidOperationException("Cannot reconnect as the reconnect delegate is not set.");
            }

            // Clears the failure message from an earlier attempt before each retry.
            HasReconnectFailed = false;
            IsReconnecting = true;

            try
            {
                // A reconnect attempt takes at least 2 seconds.
                var delay = Task.Delay(TimeSpan.FromSeconds(2), cancellationToken);
                // Task.Run keeps the delegate off the UI thread even if it blocks before its first
                // await.
                var reconnectTask = Task.Run(() => ReconnectMethod(cancellationToken), cancellationToken);

                // Waiting for both keeps the busy state for at least 2 seconds. For example, a
                // result after 0.3 s is acted on only at 2 s, while one after 5 s is acted on at 5
                // s.
                await Task.WhenAll(delay, reconnectTask);
                if (!await reconnectTask)
                {
                    HasReconnectFailed = true;

                    return;
                }
            }
            catch (Exception)
            {
                HasReconnectFailed = true;

                return;
            }
            finally
            {
                // Runs on every path, including the early returns, so the busy state never sticks.
                IsReconnecting = false;
            }

            // Reached only when the delegate returned true, after which Close is called so the
            // service can read IsReconnected.
            IsReconnected = true;
            Close();
        }

        private void Exit()
        {
            // Leaving IsReconnected false makes the handler run the exit procedure.
            IsReconnected = false;
            Close();
        }
    }
}
