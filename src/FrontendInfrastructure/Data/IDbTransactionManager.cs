using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// Starts transactions and knows the one in progress (null when there is none).
    /// </summary>
    public interface IDbTransactionManager
    {
        ISqlTransaction CurrentTransaction { get; }

        ISqlTransaction BeginTransaction();

        Task<ISqlTransaction> BeginTransactionAsync(CancellationToken cancellationToken = default);
    }
}
