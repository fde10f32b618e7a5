using Domain;
using Domain.Services.Rooms;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Xunit;

namespace Galtenix.Tests.DomainServices;

public class RoomNameDescriptionServiceTests
{
    [Fact]
    public void A_new_room_name_is_stored_with_its_description()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        executer.BeginTransaction();
        var service = new RoomNameDescriptionService(new DbItemPersisterBase<RoomNameDescription>(DbItemMapperManager.GetInstance<RoomNameDescription>(), executer));
        var item = new RoomNameDescription { Name = "Office", Description = "Single office" };

        Assert.True(service.CreateRoomNameDescription(item));

        Assert.Equal("Single office", executer.ExecuteScalar($"SELECT description FROM room_name_description WHERE id = {item.Id} AND name = 'Office'", null!));
    }
}
