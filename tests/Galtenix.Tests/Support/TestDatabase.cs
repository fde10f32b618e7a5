using Npgsql;

namespace Galtenix.Tests.Support;

/// <summary>The local PostgreSQL that build/start-postgres.sh starts, with database/schema.sql loaded.</summary>
public static class TestDatabase
{
    public static string ConnectionString =>
        Environment.GetEnvironmentVariable("GALTENIX_TEST_DB")
        ?? "Host=127.0.0.1;Port=55432;Username=postgres;Database=galtenix_test";

    public static NpgsqlConnection Open()
    {
        var connection = new NpgsqlConnection(ConnectionString);
        connection.Open();
        return connection;
    }
}
