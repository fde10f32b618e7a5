using AddIns.OccurrenceSync;
using Domain;
using Domain.Services;
using Domain.Services.EquipmentLists;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.Addins;

/// <summary>Occurrences put on and taken off a room's equipment list during a sync, against the test database.</summary>
public sealed class OccurrenceRoomServiceTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public OccurrenceRoomServiceTests() => executer.BeginTransaction();

    public void Dispose() => executer.Dispose();

    [Fact]
    public void An_occurrence_put_on_a_room_without_that_list_creates_the_list_and_is_saved_there_and_taken_off_again()
    {
        var roomId = (int)executer.ExecuteScalar("INSERT INTO room (room_func_no, name) VALUES ('1.01', 'Office') RETURNING id", null!);
        var listTypeId = (int)executer.ExecuteScalar("INSERT INTO equipment_list_type (name) VALUES ('Furniture') RETURNING id", null!);
        var articleId = (int)executer.ExecuteScalar("INSERT INTO article (no, name) VALUES ('A-1', 'Desk') RETURNING article_id", null!);
        var occurrenceId = (int)executer.ExecuteScalar($"INSERT INTO occurrence (occurrence_no, article_id) VALUES ('K-1', {articleId}) RETURNING occurrence_id", null!);
        Room ReadRoom() => new DbItemBuilder<Room>(DbItemMapperManager.GetInstance<Room>(), executer).Filter(f => f.Where(r => r.Id).IsEqualTo(roomId)).Get().Single();
        Occurrence ReadOccurrence() => new DbItemBuilder<Occurrence>(DbItemMapperManager.GetInstance<Occurrence>(), executer).Filter(f => f.Where(o => o.Id).IsEqualTo(occurrenceId)).Get().Single();
        var service = new OccurrenceRoomService(new EquipmentListService(executer),
            DbItemPersisterFactory.CreateLegacy(() => executer, DbItemMapperFactory.Instance).Get<Occurrence>(),
            new ReadingCache(executer));
        var furniture = new EquipmentListType { Id = listTypeId };
        Assert.Equal(EquipmentStatus.NoEquipmentList, ReadRoom().GetRoomEquipmentStatus(furniture));

        var placed = service.SetRoomRelationForOccurrence(ReadOccurrence(), ReadRoom(), listTypeId);

        Assert.True(placed.HasValue);
        Assert.Equal(EquipmentStatus.Unique, ReadRoom().GetRoomEquipmentStatus(furniture));
        Assert.Equal((roomId, listTypeId), (ReadOccurrence().RoomId, ReadOccurrence().EquipmentListTypeId));

        Assert.True(service.RemoveRoomRelationForOccurrence(ReadOccurrence()).HasValue);
        Assert.Equal((null, null), (ReadOccurrence().RoomId, ReadOccurrence().EquipmentListTypeId));
    }

    /// <summary>Reads the items on every call (the program's ItemsCache is shared by every instance, so tests running beside this one would see it cleared).</summary>
    private sealed class ReadingCache(NpgsqlTestExecuter executer) : IItemCache
    {
        public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => new DbItemBuilder<T>(DbItemMapperManager.GetInstance<T>(), executer).Get();

        public void Preload<T>() where T : DbParametricItem, new() { }

        public bool ClearCache<T>() where T : DbParametricItem, new() => false;
    }
}
