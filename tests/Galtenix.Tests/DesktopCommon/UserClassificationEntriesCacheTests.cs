using Desktop.Common;
using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public sealed class UserClassificationEntriesCacheTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    private readonly ISqlTransaction transaction;

    public UserClassificationEntriesCacheTests() => transaction = executer.BeginTransaction();

    public void Dispose()
    {
        transaction.Rollback();
        executer.Dispose();
    }

    private int Type(string name, int permission, bool mayBeUnset) =>
        (int)executer.ExecuteScalar($"INSERT INTO classification_type (name, permission, may_be_unset) VALUES ('{name}', {permission}, {mayBeUnset}) RETURNING id", null!);

    [Fact]
    public void The_codes_a_user_may_set_come_by_type_sorted_by_code_with_the_blank_choice_first_and_only_at_a_level_the_user_holds()
    {
        var systems = Type("Systems", (int)PermissionLevel.FullAccess, mayBeUnset: true);
        var status = Type("Status", (int)PermissionLevel.Read, mayBeUnset: false);
        executer.ExecuteNonQuery($"INSERT INTO classification_entry (type_id, code, name) VALUES ({systems}, '57', 'Water'), ({systems}, '43', 'Air'), ({status}, 'A', 'Approved')", null!);
        using var cache = new UserClassificationEntriesCache(() => executer, () => "test-" + Guid.NewGuid());

        var systemCodes = cache.AvailableClassificationEntries(systems, PermissionLevel.Write).ToList();

        Assert.Null(systemCodes[0]);
        Assert.Equal(new[] { "43 Air", "57 Water" }, systemCodes.Skip(1).Select(e => e.CodeAndName));
        Assert.All(systemCodes.Skip(1), e => Assert.Equal("Systems", e.ClassificationType.Name));
        Assert.Empty(cache.AvailableClassificationEntries(status, PermissionLevel.Write));
    }

    [Fact]
    public void A_failed_first_read_is_not_kept_and_the_next_call_reads_again()
    {
        var status = Type("Status", (int)PermissionLevel.FullAccess, mayBeUnset: false);
        executer.ExecuteNonQuery($"INSERT INTO classification_entry (type_id, code, name) VALUES ({status}, 'A', 'Approved')", null!);
        var calls = 0;
        using var cache = new UserClassificationEntriesCache(() => ++calls == 1 ? throw new TimeoutException() : executer, () => "test-" + Guid.NewGuid());

        Assert.Throws<TimeoutException>(() => cache.AvailableClassificationEntries(status, PermissionLevel.Write));
        Assert.Equal("A Approved", Assert.Single(cache.AvailableClassificationEntries(status, PermissionLevel.Write)).CodeAndName);
    }
}
