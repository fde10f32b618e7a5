/*
 * A SQL connection extended with a settable WeakEvent for connection-change notifications.
 */
using Frontend.Infrastructure.Notification;

using Infrastructure.Data;

namespace Frontend.Infrastructure.Data
{
    public interface IClientSqlConnection : ISqlConnection
    {
        WeakEvent ConnectionChanged { get; set; }
    }
}
