using Frontend.Infrastructure.BugReporting;
using Galtenix.Tests.Support;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.InfrastructureTests;

/// <summary>
/// A bug report of a PostgreSQL error reads the failing statement by property path from the
/// exception; where Npgsql gives none, the report gets an empty text rather than failing (the
/// path's first step is a property that PostgresException redeclares).
/// </summary>
public sealed class PostgresErrorSqlTests
{
    [Fact]
    public void A_postgres_error_without_its_statement_gives_an_empty_text()
    {
        using var connection = TestDatabase.Open();
        using var command = new NpgsqlCommand("SELECT * FROM no_such_table_for_bug_report", connection);

        var exception = Assert.Throws<PostgresException>(() => command.ExecuteNonQuery());

        Assert.Equal(string.Empty, exception.GetErrorSql());
    }
}
