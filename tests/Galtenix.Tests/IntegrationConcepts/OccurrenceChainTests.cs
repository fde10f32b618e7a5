using System.Collections.Generic;
using System.Linq;
using Domain;
using Domain.Services;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Infrastructure.Syntax;
using Integration.Concepts.Components.Chain.Commands;
using Integration.Concepts.Components.Chain.Executors;
using Integration.Concepts.Components.Chain.Requests;
using Integration.Concepts.Components.Chain.Services;
using Integration.Concepts.Components.Chain.Validators;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Services;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.Infrastructure.Commands;
using Integration.Concepts.Syncing;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

/// <summary>The occurrence chain's validators and executors on occurrences read from the test database.</summary>
public sealed class OccurrenceChainTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly OccurrencesManager occurrences;
    private readonly int mainId;
    private readonly int subId;

    public OccurrenceChainTests()
    {
        executer.BeginTransaction();
        occurrences = new OccurrencesManager(new GetOccurrenceService(new DbItemBuilder<Occurrence>(DbItemMapperManager.GetInstance<Occurrence>(), executer)));
        mainId = (int)executer.ExecuteScalar("INSERT INTO occurrence (occurrence_no) VALUES ('K-1') RETURNING occurrence_id", null!);
        subId = (int)executer.ExecuteScalar($"INSERT INTO occurrence (occurrence_no, parent_occurrence_id) VALUES ('K-1.1', {mainId}) RETURNING occurrence_id", null!);
    }

    public void Dispose() => executer.Dispose();

    private sealed class RoomService : IOccurrenceRoomService
    {
        public List<Occurrence> Removed { get; } = new();

        public Result<Occurrence> SetRoomRelationForOccurrence(Occurrence occurrence, Room room, int equipmentListTypeId) => throw new NotSupportedException();

        public Result<Occurrence> RemoveRoomRelationForOccurrence(Occurrence occurrence)
        {
            Removed.Add(occurrence);
            return Result<Occurrence>.Error("not saved");
        }
    }

    private sealed class FailingSync : ILinkAndSyncOccurrence<IExternalOccurrence>
    {
        public bool Sync(Occurrence occurrence, IEnumerable<IExternalOccurrence> instances) => throw new SyncException("values do not fit");
    }

    private sealed class NoInstances : IInstancesManager<IExternalOccurrence>
    {
        public IEnumerable<KeyValuePair<string, ModelledInstanceId>> GetByExtIds(IEnumerable<string> extIds) => Enumerable.Empty<KeyValuePair<string, ModelledInstanceId>>();

        public IExternalOccurrence GetById(ModelledInstanceId id) => null!;
    }

    [Fact]
    public void Taking_a_sub_occurrence_out_of_its_room_is_refused_and_a_main_occurrence_goes_to_the_room_service()
    {
        var roomService = new RoomService();
        var pipeline = new CommandPipeline(
            new ICommandValidator[] { new RemoveOccurrenceFromRoomValidator(occurrences) },
            new ICommandExecutor[] { new RemoveOccurrenceFromRoomExecutor(occurrences, roomService) });

        var results = pipeline.Run(new[]
        {
            new RemoveOccurrenceFromRoomRequest(new string[0]) { OccurrenceId = subId.ToString(), ModelledComponentIds = new[] { "i1" } },
            new RemoveOccurrenceFromRoomRequest(new string[0]) { OccurrenceId = mainId.ToString(), ModelledComponentIds = new[] { "i2" } },
        });

        Assert.False(results[0].IsSuccessful);
        Assert.Null(results[0].ExecutionResult);
        Assert.Equal(new[] { "i1" }, results[0].ValidationResult.InstanceIds);
        Assert.Equal(mainId, Assert.Single(roomService.Removed).Id);
        Assert.False(results[1].ExecutionResult.IsSuccessful);
        Assert.Equal("not saved", results[1].ExecutionResult.ErrorDescription);
    }

    [Fact]
    public void Sync_of_an_occurrence_not_in_the_database_throws_and_a_failed_sync_is_reported_by_the_occurrence_number()
    {
        var executor = new SyncOccurrenceExecutor(new FailingSync(), occurrences, new NoInstances());

        Assert.Throws<CommandPipelineException>(() => executor.Execute(new SyncOccurrence { OccurrenceId = "0", InstanceIds = new[] { "i1" } }));

        var result = executor.Execute(new SyncOccurrence { OccurrenceId = mainId.ToString(), InstanceIds = new[] { "i1" } });
        Assert.False(result.IsSuccessful);
        Assert.IsType<SyncException>(result.Exception);
        Assert.Equal("K-1", result.ErrorDescription);
    }
}
