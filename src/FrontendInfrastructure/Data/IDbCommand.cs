using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// One database call, built for the transaction it runs in (null outside a transaction).
    /// </summary>
    public interface IDbCommand<T>
    {
        ISqlTransaction Transaction { get; }

        T Execute();

        Task<T> ExecuteAsync(CancellationToken cancellationToken = default);
    }
}
