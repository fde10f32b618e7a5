using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Infrastructure.Data
{
    /// <summary>
    /// Reads from the database: one value, or rows handed to a reader callback. SQL takes its
    /// values as <c>:name</c> parameters from the dictionary.
    /// The server information is read either as <see cref="ServerInfo"/> (older executers) or
    /// through <see cref="GetServerInfo"/>; an executer implements one of the two.
    /// </summary>
    public interface ISqlReadExecuter
    {
        ISqlServerInfo ServerInfo => GetServerInfo();

        ISqlServerInfo GetServerInfo() => ServerInfo;

        Task<ISqlServerInfo> GetServerInfoAsync(CancellationToken cancellationToken = default)
            => Task.FromResult(GetServerInfo());

        /// <summary>
        /// The first column of the first row, or null when there is none or the query failed.
        /// </summary>
        object ExecuteScalar(string command, IParamDictionary parameters);

        Task<object> ExecuteScalarAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
            => Task.FromResult(ExecuteScalar(command, parameters));

        /// <summary>
        /// Runs the query and hands its reader to <paramref name="readAction"/>; false when the
        /// query failed.
        /// </summary>
        bool ExecuteToReader(string command, Action<DbDataReader> readAction, IParamDictionary parameters);

        Task<bool> ExecuteToReaderAsync(string command, Func<DbDataReader, Task> readDataTaskFactory, IParamDictionary parameters, CancellationToken cancellationToken = default)
            => Task.FromResult(ExecuteToReader(command, reader => readDataTaskFactory(reader).GetAwaiter().GetResult(), parameters));
    }
}
