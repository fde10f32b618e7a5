using Frontend.Infrastructure.Data;
using Frontend.Infrastructure.Data.Exceptions;
using System.Data.Common;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

public class SqlSchemaVersionValidatorTests
{
    private sealed class SchemaVersion : ISqlSchemaVersion
    {
        public int? Connected { get; init; }
        public int Required { get; init; }
        public int? GetConnectedSqlSchemaVersion() => Connected;
        public Task<int?> GetConnectedSqlSchemaVersionAsync(CancellationToken cancellationToken = default) => Task.FromResult(Connected);
        public int GetRequiredSqlSchemaVersion() => Required;
    }

    [Theory]
    [InlineData(null, 5, true)]
    [InlineData(5, 5, true)]
    [InlineData(6, 5, true)]
    [InlineData(4, 5, false)]
    public async Task A_database_without_a_version_or_at_least_the_required_one_passes(int? connected, int required, bool valid)
    {
        var validator = new SqlSchemaVersionValidator(new SchemaVersion { Connected = connected, Required = required });

        Assert.Equal(valid, validator.IsValidVersion());
        Assert.Equal(valid, await validator.IsValidVersionAsync());
        if (valid)
        {
            validator.ThrowIfInvalidVersion();
        }
        else
        {
            var e = Assert.Throws<InvalidSqlSchemaVersionException>(() => validator.ThrowIfInvalidVersion());
            Assert.Equal((connected, required), (e.ConnectedVersion, e.RequiredVersion));
            await Assert.ThrowsAsync<InvalidSqlSchemaVersionException>(() => validator.ThrowIfInvalidVersionAsync());
        }
    }

    /// <summary>Runs a scalar query on the test database.</summary>
    private sealed class ScalarExecuter : ISqlExecuter
    {
        public object ExecuteScalar(string command, IParamDictionary parameters)
        {
            using var connection = TestDatabase.Open();
            using var sql = new NpgsqlCommand(command, connection);
            return sql.ExecuteScalar();
        }

        public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters) => throw new NotSupportedException();
        public bool ExecuteNonQuery(string command, IParamDictionary parameters) => throw new NotSupportedException();
        public ISqlTransaction BeginTransaction() => throw new NotSupportedException();
        public bool ExecuteToReader(string command, Action<DbDataReader> readAction, IParamDictionary parameters) => throw new NotSupportedException();
        public ISqlServerInfo GetServerInfo() => throw new NotSupportedException();
    }

    [Fact]
    public async Task The_database_the_schema_file_makes_has_the_version_the_client_requires()
    {
        var version = new SqlSchemaVersion(new ScalarExecuter());

        Assert.Equal(SqlSchemaVersion.RequiredVersion, version.GetConnectedSqlSchemaVersion());
        Assert.True(await new SqlSchemaVersionValidator(version).IsValidVersionAsync());
    }
}
