using System;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Connection;

/// <summary>
/// Two overloads: a synchronous reconnect attempt, and an asynchronous cancellable one.
/// </summary>
public interface IServerDisconnectedHandler
{
    void Reconnect(Func<bool> reconnectMethod);

    void Reconnect(Func<CancellationToken, Task<bool>> reconnectMethod);
}
