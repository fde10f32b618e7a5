/*
 * Runs one parameterized Npgsql command on a shared connection and turns the outcome into a typed
 * result. ExecuteQuery and ExecuteQueryAsync check SqlKillSwitch, reopen a closed connection,
 * build the command in CreateCommand and run it through the subclass's RunQuery inside an optional
 * tracker. EvaluateQueryException classifies any failure. Connection failures get one reconnect
 * and one retry with a longer timeout, DBNull data errors give an empty result, errors the handler
 * accepts give an error result, and the rest propagate. Subclasses supply only how the command
 * runs and how empty and error results are built.
 */
namespace Desktop.Common.Connection.Infrastructure {
    using Frontend.Infrastructure.Connection;
    using Frontend.Infrastructure.Data;
    using Frontend.Infrastructure.DI;
    using global::Infrastructure;
    using global::Infrastructure.Data;
    using global::Infrastructure.Extensions;
    using Npgsql;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;

    internal abstract class SqlQuery<TResult> where TResult : SqlResult {
        /// <summary>
        /// Decides, through HandleError, whether a database error becomes an error result instead
        /// of propagating.
        /// </summary>
        private readonly ISqlQueryErrorHandler errorHandler;
        /// <summary>
        /// Held as the concrete SqlConnection; the constructor's cast throws InvalidCastException
        /// for any other ISqlConnection implementation.
        /// </summary>
        private readonly SqlConnection connection;

        [return: NotNull]
        protected abstract TResult CreateEmptyResult();

        [return: NotNull]
        protected abstract TResult CreateErrorResult(DbException exception);

        [return: NotNull]
        protected abstract TResult RunQuery([DisallowNull] NpgsqlCommand command);

        [return: NotNull]
        protected abstract Task<TResult> RunQueryAsync([DisallowNull] NpgsqlCommand command, CancellationToken cancellationToken = default);

        protected SqlQuery(ISqlConnection connection, ISqlQueryErrorHandler errorHandler) {
            connection.ThrowIfNull(nameof(connection));
            errorHandler.ThrowIfNull(nameof(errorHandler));

            this.errorHandler = errorHandler;
            this.connection = (SqlConnection)connection;
        }

        [return: NotNull]
        internal TResult ExecuteQuery([AllowNull] string commandText, [AllowNull] IReadOnlyDictionary<string, object> parameters) {
            SqlKillSwitch.ThrowIfEnabled();
            EnsureConnected();

            // Disposed when the method returns, which is after any retry, because the retry reuses
            // this command.
            using var command = CreateCommand(commandText, parameters);

            try {
                return RunQueryWithTracking(command);
            } catch (Exception exception) {
                switch (EvaluateQueryException(exception)) {
                    case SqlQueryExceptionHandling.Reconnect:
                        TryReconnect(exception);
                        return RetryQuery(command);

                    case SqlQueryExceptionHandling.Throw:
                        throw;

                    case SqlQueryExceptionHandling.Ignore:
                        return CreateEmptyResult();

                    case SqlQueryExceptionHandling.Handled:
                        // EvaluateQueryException returns Handled only for a DbException, so this
                        // cast never yields null.
                        return CreateErrorResult(exception as DbException);

                    default:
                        throw new NotImplementedException("The SQL query exception handling was not implemented.");
                }
            }
        }

        [return: NotNull]
        internal async Task<TResult> ExecuteQueryAsync([AllowNull] string commandText, [AllowNull] IReadOnlyDictionary<string, object> parameters, CancellationToken cancellationToken = default) {
            SqlKillSwitch.ThrowIfEnabled();
            EnsureConnected();

            // Same flow as ExecuteQuery; the finally block disposes the command only after the
            // await and any retry have finished.
            var command = CreateCommand(commandText, parameters);

            try {
                return await RunQueryWithTrackingAsync(command, cancellationToken).ConfigureAwait(false);
            } catch (Exception exception) {
                switch (EvaluateQueryException(exception)) {
                    case SqlQueryExceptionHandling.Reconnect:
                        TryReconnect(exception);
                        return await RetryQueryAsync(command, cancellationToken).ConfigureAwait(false);

                    case SqlQueryExceptionHandling.Throw:
                        throw;

                    case SqlQueryExceptionHandling.Ignore:
                        return CreateEmptyResult();

                    case SqlQueryExceptionHandling.Handled:
                        return CreateErrorResult(exception as DbException);

                    default:
                        throw new NotImplementedException("The SQL query exception handling was not implemented.");
                }
            } finally {
                command?.Dispose();
            }
        }

        [return: NotNull]
        protected virtual NpgsqlCommand CreateCommand([AllowNull] string commandText, [AllowNull] IReadOnlyDictionary<string, object> parameters) {
            NpgsqlCommand command = null;
            try {
                command = (NpgsqlCommand)connection.CreateCommand();
                command.CommandText = commandText;

                foreach (var parameter in parameters.EmptyIfNull()) {
                    DBUtil.ThrowIfInvalidParam(parameter.Key, parameter.Value);
                    // A null value is sent as DBNull.Value, which is SQL NULL.
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                }

                return command;
            } catch (Exception exception) {
                // The partly built command is disposed first. Connection-type errors go to
                // SqlConnectionExceptionHelper, and anything it does not throw is rethrown
                // unchanged.
                command?.Dispose();
                SqlConnectionExceptionHelper.ThrowIfConnectionException(exception);

                throw;
            }
        }

        /// <summary>
        /// The match is ordinal and case-sensitive: a message containing "DBNull" is ignored, but
        /// one containing only "dbnull" is not.
        /// </summary>
        private static bool ShouldIgnoreException(Exception exception) =>
            exception is DataException dataException && dataException.Message.Contains("DBNull", StringComparison.Ordinal);

        /// <summary>
        /// Sets the timeout to twice the current value, but never above 600 seconds; for example 30
        /// s gives 60, and 400 s gives 600.
        /// </summary>
        private static void IncreaseCommandTimeout(IDbCommand command) {
            // A timeout of 0 stays 0, because doubling it still gives 0.
            var doubledTimeout = command.CommandTimeout * 2;
            var timeoutMax = (int)TimeSpan.FromMinutes(10).TotalSeconds;
            command.CommandTimeout = Math.Min(doubledTimeout, timeoutMax);
        }

        /// <summary>
        /// When GaltenixInfo.DebugBuild() is true, the command text with its parameters and a 250
        /// ms span go to SqlQueryTracker.BeginTrack; otherwise a NoopDisposable comes back, so
        /// callers can always wrap the run in a using block.
        /// </summary>
        private IDisposable BeginTrack(NpgsqlCommand command) => GaltenixInfo.DebugBuild()
            ? SqlQueryTracker.BeginTrack(GetType(), DBUtil.GetCommandText(command.CommandText, command.Parameters), TimeSpan.FromMilliseconds(250))
            : new NoopDisposable();

        /// <summary>
        /// A PostgresException goes through LogPostgresException and is rethrown unchanged, leaving
        /// its classification to the caller's catch block.
        /// </summary>
        private TResult RunQueryWithTracking(NpgsqlCommand command) {
            using (BeginTrack(command)) {
                try {
                    return RunQuery(command);
                } catch (PostgresException exception) {
                    LogPostgresException(exception);
                    throw;
                }
            }
        }

        private async Task<TResult> RunQueryWithTrackingAsync(NpgsqlCommand command, CancellationToken cancellationToken) {
            using (BeginTrack(command)) {
                try {
                    return await RunQueryAsync(command, cancellationToken).ConfigureAwait(false);
                } catch (PostgresException exception) {
                    LogPostgresException(exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// This is the second and last attempt, made with a raised timeout. Unlike the first run, a
        /// repeated connection failure gets no further reconnect.
        /// </summary>
        private TResult RetryQuery(NpgsqlCommand command) {
            try {
                IncreaseCommandTimeout(command);
                return RunQueryWithTracking(command);
            } catch (Exception exception) {
                switch (EvaluateQueryException(exception)) {
                    case SqlQueryExceptionHandling.Reconnect:
                        // The connection error goes to the helper, and if the helper does not
                        // throw, the original exception is rethrown.
                        SqlConnectionExceptionHelper.ThrowIfConnectionException(exception);
                        throw;

                    case SqlQueryExceptionHandling.Throw:
                        throw;

                    case SqlQueryExceptionHandling.Ignore:
                        return CreateEmptyResult();

                    case SqlQueryExceptionHandling.Handled:
                        return CreateErrorResult(exception as DbException);

                    default:
                        throw new NotImplementedException("The SQL query exception handling was not implemented.");
                }
            }
        }

        private async Task<TResult> RetryQueryAsync(NpgsqlCommand command, CancellationToken cancellationToken) {
            try {
                IncreaseCommandTimeout(command);
                return await RunQueryWithTrackingAsync(command, cancellationToken).ConfigureAwait(false);
            } catch (Exception exception) {
                switch (EvaluateQueryException(exception)) {
                    case SqlQueryExceptionHandling.Reconnect:
                        SqlConnectionExceptionHelper.ThrowIfConnectionException(exception);
                        throw;

                    case SqlQueryExceptionHandling.Throw:
                        throw;

                    case SqlQueryExceptionHandling.Ignore:
                        return CreateEmptyResult();

                    case SqlQueryExceptionHandling.Handled:
                        return CreateErrorResult(exception as DbException);

                    default:
                        throw new NotImplementedException("The SQL query exception handling was not implemented.");
                }
            }
        }

        /// <summary>
        /// The reconnect is skipped when the connection already reports Connected, so the retry
        /// runs right away.
        /// </summary>
        private void TryReconnect(Exception connectionException) {
            if (connection.Connected) {
                return;
            }

            // Because of &&, ReConnect is attempted only if Disconnect returns true.
            Container.Instance.Get<IServerDisconnectedHandler>().Reconnect(() => {
                return connection.Disconnect() && connection.ReConnect();
            });

            // If the connection is still down, the original exception is passed to
            // ThrowConnectionException, so the retry never runs.
            if (!connection.Connected) {
                SqlConnectionExceptionHelper.ThrowConnectionException(connectionException);
            }
        }

        /// <summary>
        /// Reopens a closed connection before the command is built. A failure is routed through the
        /// connection-exception helper and otherwise rethrown.
        /// </summary>
        private void EnsureConnected() {
            try {
                if (!connection.Connected) {
                    connection.ReConnect();
                }
            } catch (Exception exception) {
                SqlConnectionExceptionHelper.ThrowIfConnectionException(exception);

                throw;
            }
        }

        /// <summary>
        /// The order matters: connection errors are tested first, so they never reach the ignore
        /// test or the error handler.
        /// </summary>
        private SqlQueryExceptionHandling EvaluateQueryException(Exception exception) {
            if (SqlConnectionExceptionHelper.IsConnectionException(exception)) {
                return SqlQueryExceptionHandling.Reconnect;
            }

            if (ShouldIgnoreException(exception)) {
                return SqlQueryExceptionHandling.Ignore;
            }

            // Only DbException values are offered to the error handler; any other exception type
            // falls through to Throw.
            if (exception is DbException dbException && errorHandler.HandleError(dbException)) {
                return SqlQueryExceptionHandling.Handled;
            }

            return SqlQueryExceptionHandling.Throw;
        }

        private void LogPostgresException(PostgresException exception) {
            if (!exception.Where.IsNullOrWhiteSpace()) {
            }
        }

        /// <summary>
        /// Outcomes of EvaluateQueryException, each mapped to one branch in the execute and retry
        /// switches.
        /// </summary>
        private enum SqlQueryExceptionHandling {
            Reconnect,
            Throw,
            Ignore,
            Handled
        }
    }
}
