using Domain;
using Domain.Services;
using Domain.Services.Rooms;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DomainServices;

public sealed class RoomDeletionServiceTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public void Dispose()
    {
        executer.ExecuteNonQuery("DELETE FROM room WHERE room_func_no LIKE 'RDS-%'", null!);
        executer.Dispose();
    }

    [Fact]
    public void The_chosen_rooms_are_deleted_together_and_none_chosen_deletes_nothing()
    {
        executer.ExecuteNonQuery("INSERT INTO room (room_func_no, name) VALUES ('RDS-1', 'Office'), ('RDS-2', 'Store'), ('RDS-3', 'Lab')", null!);
        var rooms = new DbItemBuilder<Room>(DbItemMapperManager.GetInstance<Room>(), executer)
            .Filter(f => f.Where(r => r.RoomFunctionNumber).Contains("RDS-")).Get();
        var service = new RoomDeletionService(DbItemPersisterFactory.CreateLegacy(() => executer, DbItemMapperFactory.Instance));

        Assert.False(service.DeleteRooms(Array.Empty<Room>()));
        Assert.True(service.DeleteRooms(rooms.Where(r => r.Name != "Lab")));

        Assert.Equal("RDS-3", Assert.Single(new DbItemBuilder<Room>(DbItemMapperManager.GetInstance<Room>(), executer)
            .Filter(f => f.Where(r => r.RoomFunctionNumber).Contains("RDS-")).Get()).RoomFunctionNumber);
    }
}
