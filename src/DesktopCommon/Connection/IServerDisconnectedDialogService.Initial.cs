/*
 * Contract for showing a server-disconnected message around a reconnect delegate, synchronous or
 * cancellable async; both overloads return bool.
 */
namespace Desktop.Common.Connection {
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IServerDisconnectedDialogService {
        bool ShowMessageUntilReconnected(Func<bool> reconnectMethod);
        bool ShowMessageUntilReconnected(Func<CancellationToken, Task<bool>> reconnectMethod);
    }
}
