using System.Data.Common;
using System.Reflection;
using Desktop.Common.Connection.Infrastructure;
using Frontend.Infrastructure.Data;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.Helpers;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class SqlExecuterTests
{
    private sealed class Handler : ISqlQueryErrorHandler
    {
        public bool Swallow;
        public int Calls;
        public SqlQueryErrorHandling ErrorHandling => Swallow ? SqlQueryErrorHandling.UI : SqlQueryErrorHandling.Throw;
        public bool HandleError(DbException exception)
        {
            Calls++;
            return Swallow;
        }
    }

    private static SqlConnection Connect()
    {
        var builder = new NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString);
        var connection = new SqlConnection();
        Assert.True(connection.Connect(builder, PasswordHelper.ConvertToSecureString(builder.Password ?? string.Empty)));
        return connection;
    }

    [Fact]
    public void The_executer_runs_parameterised_commands_on_the_connection_when_no_proxy_is_set()
    {
        using var connection = Connect();
        var handler = new Handler();
        var executer = new SqlExecuter(() => new SqlConnectionExecuter(() => connection, handler), () => null!);

        var parameters = new ParamDictionary { { "a", 20 }, { "b", 22 } };
        Assert.Equal(42, executer.ExecuteScalar("SELECT @a + @b", parameters));
        // The legacy queries' numbered parameters (VoQueryLegacy).
        Assert.Equal(42, executer.ExecuteScalar("SELECT :1 ::int + :2 ::int", new ParamDictionary { { "1", 20 }, { "2", 22 } }));

        var rows = 0;
        Assert.True(executer.ExecuteToReader("SELECT generate_series(1, 3)", reader => { while (reader.Read()) rows++; }, new ParamDictionary()));
        Assert.Equal(3, rows);
    }

    [Fact]
    public void A_server_error_reaches_the_caller_unless_the_handler_swallows_it()
    {
        using var connection = Connect();
        var handler = new Handler();
        var executer = new SqlConnectionExecuter(() => connection, handler);

        Assert.Throws<PostgresException>(() => executer.ExecuteScalar("SELECT * FROM no_such_table_here", new ParamDictionary()));
        Assert.Equal(1, handler.Calls);

        handler.Swallow = true;
        Assert.False(executer.ExecuteNonQuery("SELECT * FROM no_such_table_here", new ParamDictionary()));
        Assert.Equal(2, handler.Calls);
        // The connection is still usable after the handled error.
        Assert.Equal(1, executer.ExecuteScalar("SELECT 1", new ParamDictionary()));
    }

    private static bool ListensForContextChanges(SqlConnection connection)
    {
        var handlers = (Delegate?)typeof(LegacySqlContextAccessor).GetField("ContextChanged", BindingFlags.NonPublic | BindingFlags.Instance)!
            .GetValue(LegacySqlContextAccessor.Instance);
        return handlers != null && handlers.GetInvocationList().Any(h => ReferenceEquals(h.Target, connection));
    }

    /// <summary>A transaction's end only closes the connection; disposing it also drops its context handler.</summary>
    [Fact]
    public void A_disposed_connection_no_longer_listens_for_context_changes()
    {
        var connection = Connect();
        connection.BeginTransaction().Commit();
        Assert.True(ListensForContextChanges(connection));

        connection.Dispose();
        Assert.False(ListensForContextChanges(connection));
    }

    /// <summary>A transaction dropped by a context change, disposed later, leaves the one begun after it alone.</summary>
    [Fact]
    public void A_transaction_dropped_by_a_context_change_does_not_end_the_one_begun_after_it()
    {
        using var connection = Connect();
        var dropped = connection.BeginTransaction();
        typeof(SqlConnection).GetMethod("SqlContextChanged", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(connection, new object?[] { null, EventArgs.Empty });
        var current = connection.BeginTransaction();
        Assert.NotSame(dropped, current);

        Record.Exception(dropped.Dispose);

        Assert.True(connection.Connected);
        Assert.Same(current, connection.BeginTransaction());
        current.Commit();
    }
}

/// <summary>
/// A query cut off by a lost connection (here: a timeout) runs once more on the same
/// command, its timeout doubled but never above ten minutes; a second failure is not retried.
/// </summary>
public class SqlQueryRetryTests
{
    private sealed class FailingQuery(ISqlConnection connection, int failures) : SqlQuery<SqlNonQueryResult>(connection, new ThrowingSqlQueryErrorHandler(null!))
    {
        public List<int> Timeouts { get; } = new();
        protected override SqlNonQueryResult CreateEmptyResult() => SqlNonQueryResult.Empty;
        protected override SqlNonQueryResult CreateErrorResult(DbException exception) => new(exception);
        protected override Task<SqlNonQueryResult> RunQueryAsync(NpgsqlCommand command, CancellationToken cancellationToken = default) => Task.FromResult(RunQuery(command));

        protected override SqlNonQueryResult RunQuery(NpgsqlCommand command)
        {
            Timeouts.Add(command.CommandTimeout);
            if (Timeouts.Count <= failures)
                throw new TimeoutException("Timeout during reading attempt");
            return new SqlNonQueryResult(command.ExecuteNonQuery());
        }
    }

    [Fact]
    public void A_timed_out_query_is_retried_once_with_twice_its_timeout_up_to_ten_minutes_and_a_second_timeout_is_a_lost_connection()
    {
        var builder = new NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString);
        using var connection = new SqlConnection();
        Assert.True(connection.Connect(builder, PasswordHelper.ConvertToSecureString(builder.Password ?? string.Empty)));

        var once = new FailingQuery(connection, 1);
        Assert.True(once.ExecuteQuery("SELECT 1", null).Success);
        var twice = new FailingQuery(connection, 2);
        Assert.Throws<SqlDisconnectException>(() => twice.ExecuteQuery("SELECT 1", null));

        // The connection gives 60 s (debug builds) or 600 s.
        Assert.Contains(once.Timeouts[0], new[] { 60, 600 });
        Assert.Equal(Math.Min(2 * once.Timeouts[0], 600), once.Timeouts[1]);
        Assert.Equal(2, twice.Timeouts.Count);
    }
}

public class SqlQueryErrorHandlerTests
{
    private static PostgresException ServerError(string sqlState) => new("message", "ERROR", "ERROR", sqlState);

    [Fact]
    public void The_throwing_handler_passes_every_error_on_and_a_wrong_password_is_raised_as_an_authentication_error_otherwise()
    {
        Assert.False(new ThrowingSqlQueryErrorHandler(null!).HandleError(ServerError(PostgresErrorCodes.InvalidPassword)));
        Assert.False(new ThrowingSqlQueryErrorHandler(null!).HandleError(ServerError(PostgresErrorCodes.UndefinedTable)));

        Assert.Throws<SqlAuthenticationException>(() => new UISqlQueryErrorHandler(null!).HandleError(ServerError(PostgresErrorCodes.InvalidPassword)));
    }
}
