using Frontend.Infrastructure.Data;
using Frontend.Infrastructure.Data.Exceptions;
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
}
