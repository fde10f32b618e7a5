using Desktop.Common.Connection.Infrastructure;
using Galtenix.Tests.Support;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class SqlTransactionTests
{
    private static long Count(NpgsqlConnection connection, string table)
    {
        using var command = new NpgsqlCommand($"SELECT count(*) FROM {table}", connection);
        return (long) command.ExecuteScalar()!;
    }

    private static void Insert(NpgsqlConnection connection, string table, int value)
    {
        using var command = new NpgsqlCommand($"INSERT INTO {table} VALUES (@v)", connection);
        command.Parameters.AddWithValue("v", value);
        command.ExecuteNonQuery();
    }

    [Fact]
    public void Ending_without_commit_rolls_back_and_a_savepoint_undoes_only_what_followed_it()
    {
        using var connection = TestDatabase.Open();
        var table = "pg_temp.shell_tx_" + Guid.NewGuid().ToString("N");
        using (var create = new NpgsqlCommand($"CREATE TEMP TABLE {table.Substring(8)} (v int)", connection))
            create.ExecuteNonQuery();

        var cleanups = 0;
        using (var transaction = new SqlTransaction(connection.BeginTransaction(), () => cleanups++))
        {
            Insert(connection, table, 1);
        }
        Assert.Equal(0, Count(connection, table));
        Assert.Equal(1, cleanups);

        using (var transaction = new SqlTransaction(connection.BeginTransaction(), () => cleanups++))
        {
            Insert(connection, table, 1);
            transaction.Savepoint("before_second");
            Insert(connection, table, 2);
            transaction.RollbackSavepoint("before_second");
            transaction.Commit();
            transaction.Commit();
        }
        Assert.Equal(1, Count(connection, table));
        Assert.Equal(2, cleanups);
    }

    /// <summary>A commit that fails on a lost connection still ends the transaction for its owner.</summary>
    [Fact]
    public void A_commit_lost_with_the_connection_still_runs_the_cleanup_when_disposed()
    {
        using var connection = TestDatabase.Open();
        var cleanups = 0;
        var transaction = new SqlTransaction(connection.BeginTransaction(), () => cleanups++);
        using (var admin = TestDatabase.Open())
        using (var end = new NpgsqlCommand($"SELECT pg_terminate_backend({connection.ProcessID})", admin))
            end.ExecuteNonQuery();

        Assert.ThrowsAny<Exception>(transaction.Commit);
        Record.Exception(transaction.Dispose);
        Assert.Equal(1, cleanups);
    }
}
