using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Infrastructure.Data
{
    /// <summary>
    /// An open connection to the database that executers run their commands over.
    /// </summary>
    public interface ISqlConnection : IDisposable
    {
        bool Connected { get; }

        ISqlServerInfo ServerInfo { get; }

        DbCommand CreateCommand();

        ISqlTransaction BeginTransaction();

        Task<ISqlTransaction> BeginTransactionAsync(CancellationToken cancellationToken = default)
            => Task.FromResult(BeginTransaction());

        /// <summary>
        /// Takes the connection for one command at a time; disposing the result gives it back.
        /// </summary>
        IDisposable Lock();

        Task<IDisposable> LockAsync(CancellationToken cancellationToken = default);

        bool Disconnect();

        bool ReConnect();
    }
}
