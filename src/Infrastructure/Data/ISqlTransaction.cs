using System;
using System.Threading;
using System.Threading.Tasks;

namespace Infrastructure.Data
{
    /// <summary>
    /// An open database transaction. Disposing it without a commit rolls it back.
    /// </summary>
    public interface ISqlTransaction : IDisposable
    {
        /// <summary>Committed or rolled back.</summary>
        bool IsCompleted { get; }

        void Commit();

        Task CommitAsync(CancellationToken cancellationToken = default)
        {
            Commit();
            return Task.CompletedTask;
        }

        void Rollback();

        Task RollbackAsync(CancellationToken cancellationToken = default)
        {
            Rollback();
            return Task.CompletedTask;
        }

        void Savepoint(string name);

        Task SavepointAsync(string name, CancellationToken cancellationToken = default)
        {
            Savepoint(name);
            return Task.CompletedTask;
        }

        void RollbackSavepoint(string name);

        Task RollbackSavepointAsync(string name, CancellationToken cancellationToken = default)
        {
            RollbackSavepoint(name);
            return Task.CompletedTask;
        }
    }
}
