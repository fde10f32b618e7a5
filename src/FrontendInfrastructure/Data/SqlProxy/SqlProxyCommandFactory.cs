/*
 * Creates proxy-backed command objects for the IDbCommandFactory interface. Each method turns SQL
 * text and parameters into a query DTO through SqlProxyQueryFactory, using an execute mode and
 * this factory's read-only flag. It then wraps the DTO in a command type together with the
 * caller's transaction, the proxy client and the options. The constructor checks every reference
 * dependency for null before storing anything.
 */
using Frontend.Infrastructure.Data.SqlProxy.Commands;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure.Data;
using Infrastructure.Extensions;
using System;
using System.Data.Common;

namespace Frontend.Infrastructure.Data.SqlProxy;

internal sealed class SqlProxyCommandFactory : IDbCommandFactory
{
    private readonly ISqlProxyExecutorOptions proxyOptions;
    private readonly ISqlProxyClient sqlProxyClient;
    private readonly SqlProxyQueryFactory sqlProxyQueryFactory;
    /// <summary>
    /// Fixed at construction and stamped onto every query DTO this factory builds.
    /// </summary>
    private readonly bool isReadOnly;

    public SqlProxyCommandFactory(ISqlProxyExecutorOptions proxyOptions, ISqlProxyClient sqlProxyClient, ISqlContextAccessor contextAccessor, bool isReadOnly)
    {
        // contextAccessor is not stored; it is only handed on to the query factory built below.
        proxyOptions.ThrowIfNull();
        sqlProxyClient.ThrowIfNull();
        contextAccessor.ThrowIfNull();
        this.proxyOptions = proxyOptions;
        this.sqlProxyClient = sqlProxyClient;
        this.isReadOnly = isReadOnly;
        this.sqlProxyQueryFactory = new SqlProxyQueryFactory(proxyOptions, contextAccessor);
    }

    public IDbCommand<ISqlEnumerableResult> CreateQueryCommand(string command, IParamDictionary parameters, ISqlTransaction transaction) =>
        new SqlQueryCommand(sqlProxyQueryFactory.CreateQueryDto(SqlExecuteMode.Query, command, parameters, isReadOnly), transaction, sqlProxyClient, proxyOptions);

    public IDbCommand<bool> CreateNonQueryCommand(string command, IParamDictionary parameters, ISqlTransaction transaction) =>
        new SqlNonQueryCommand(sqlProxyQueryFactory.CreateQueryDto(SqlExecuteMode.NonQuery, command, parameters, isReadOnly), transaction, sqlProxyClient, proxyOptions);

    /// <summary>
    /// Reader commands use Query mode, the same as CreateQueryCommand; they differ only in how rows
    /// are consumed, through a DbDataReader callback.
    /// </summary>
    public IDbCommand<bool> CreateReaderCommand(string command, Action<DbDataReader> readAction, IParamDictionary parameters, ISqlTransaction transaction) =>
        new SqlReaderCommand(sqlProxyQueryFactory.CreateQueryDto(SqlExecuteMode.Query, command, parameters, isReadOnly), readAction, transaction, sqlProxyClient, proxyOptions);

    /// <summary>
    /// Same as the overload above, but the callback returns a Task, so reading can be asynchronous.
    /// </summary>
    public IDbCommand<bool> CreateReaderCommand(string command, Func<DbDataReader, System.Threading.Tasks.Task> readTask, IParamDictionary parameters, ISqlTransaction transaction) =>
        new SqlReaderCommand(sqlProxyQueryFactory.CreateQueryDto(SqlExecuteMode.Query, command, parameters, isReadOnly), readTask, transaction, sqlProxyClient, proxyOptions);

    /// <summary>
    /// Scalar mode yields a single value, returned as object.
    /// </summary>
    public IDbCommand<object> CreateScalarCommand(string command, IParamDictionary parameters, ISqlTransaction transaction) =>
        new SqlScalarCommand(sqlProxyQueryFactory.CreateQueryDto(SqlExecuteMode.Scalar, command, parameters, isReadOnly), transaction, sqlProxyClient, proxyOptions);
}
