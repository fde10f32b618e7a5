using Domain;
using Domain.Services;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DomainServices;

/// <summary>Occurrences looked up and their IFC GUIDs kept, against the test database.</summary>
public sealed class OccurrenceServicesTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly int occurrenceId;

    public OccurrenceServicesTests()
    {
        executer.BeginTransaction();
        occurrenceId = (int)executer.ExecuteScalar(
            "INSERT INTO occurrence (occurrence_no, quantity) VALUES ('K-17', 2) RETURNING occurrence_id", null!);
    }

    public void Dispose() => executer.Dispose();

    [Fact]
    public void An_occurrence_is_found_by_its_id_or_its_number_with_its_primary_system_and_a_bad_id_finds_none()
    {
        var service = new GetOccurrenceService(new DbItemBuilder<Occurrence>(DbItemMapperManager.GetInstance<Occurrence>(), executer));

        var systemId = (int)executer.ExecuteScalar("INSERT INTO tdb_system (no) VALUES ('S-1') RETURNING id", null!);
        executer.ExecuteNonQuery($"INSERT INTO primary_system (occurrence_id, system_id) VALUES ({occurrenceId}, {systemId})", null!);

        var found = service.GetByOccurrenceId(occurrenceId.ToString());
        Assert.Equal("K-17", found.ClassificationNumber);
        Assert.Equal(systemId, found.PrimarySystemId);
        Assert.Equal(occurrenceId, service.GetByOccurrenceNumber("K-17").Id);
        Assert.Null(service.GetByOccurrenceId("K-17"));
        Assert.Null(service.GetByOccurrenceNumber("K-18"));
    }

    [Fact]
    public void Stored_guids_replace_the_old_ones_and_a_guid_moves_to_the_occurrence_that_stores_it_last()
    {
        var persister = new OccurrenceIfcGuidPersister(executer);
        var provider = new OccurrenceIfcGuidProvider(executer);
        var other = new Occurrence { Id = occurrenceId + 1000 };

        persister.StoreInDb(occurrenceId, new[] { "2O2Fr$t4X7Zf8NOew3FLOH", "0zvLJpNqP5Cfq$Bmjm_1ID" });
        persister.StoreInDb(occurrenceId, new[] { "2O2Fr$t4X7Zf8NOew3FLOH", "1kTvXnbbzCWw8lcMd1dR4o", "1kTvXnbbzCWw8lcMd1dR4o" });
        persister.StoreInDb(other.Id, new[] { "1kTvXnbbzCWw8lcMd1dR4o" });

        Assert.Equal(new[] { "2O2Fr$t4X7Zf8NOew3FLOH" }, provider.GetIfcGuids(new Occurrence { Id = occurrenceId }));
        Assert.Equal(new[] { "1kTvXnbbzCWw8lcMd1dR4o" }, provider.GetIfcGuids(other));
        Assert.Throws<ArgumentOutOfRangeException>(() => persister.StoreInDb(occurrenceId, new[] { "x'); DROP TABLE occurrence; --" }));

        persister.RemoveFromDb(new[] { "2O2Fr$t4X7Zf8NOew3FLOH" });
        Assert.Empty(provider.GetIfcGuids(new Occurrence { Id = occurrenceId }));
    }
}
