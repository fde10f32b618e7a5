using Domain;
using Domain.Services;
using Domain.Services.Rooms;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DomainServices;

/// <summary>
/// Zones through the room group service the domain services module binds: a new zone gets
/// a colour on save, and the project's rooms and area sums are read per zone of a zone type.
/// </summary>
public sealed class RoomGroupServiceTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public RoomGroupServiceTests() => executer.BeginTransaction();

    public void Dispose() => executer.Dispose();

    [Fact]
    public void A_saved_zone_gets_a_colour_and_the_projects_rooms_and_areas_are_read_per_zone_of_the_type()
    {
        using var kernel = DomainServicesKernel.Create(executer, "P1");
        var service = kernel.Get<IRoomGroupService>();
        var type = service.CreateGroupType("Departments");
        Assert.True(service.Save(type));
        var north = service.Create("North", type);
        var south = service.Create("South", type);
        south.PlannedGrossNetFactor = 1.5m;
        Assert.True(service.Save(north) && service.Save(south));
        Assert.Matches("^#FF[0-9A-F]{6}$", north.Color);

        var level = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, name) VALUES ('P1', 'Level 1') RETURNING id", null!);
        var otherLevel = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, name) VALUES ('P2', 'Level 1') RETURNING id", null!);
        int Room(int at, string no, int zone, decimal programmed, decimal actual)
        {
            var id = (int)executer.ExecuteScalar($"INSERT INTO room (level, room_func_no, programmed_sqm, actual_sqm) VALUES ({at}, '{no}', {programmed}, {actual}) RETURNING id", null!);
            executer.ExecuteNonQuery($"INSERT INTO zone_room_map (room, zone_type, zone) VALUES ({id}, {type.Id}, {zone})", null!);
            return id;
        }
        var r1 = Room(level, "1.01", north.Id, 10, 11);
        var r2 = Room(level, "1.02", south.Id, 20, 19);
        var r3 = Room(level, "1.03", south.Id, 30, 30);
        Room(otherLevel, "9.01", south.Id, 100, 100);

        var areas = service.GetRoomGroupAreas(type.Id).ToDictionary(a => a.RoomGroupId);
        Assert.Equal((1, 10m, 10m, 11m), (areas[north.Id].RoomCount, areas[north.Id].SumProgrammedNetArea, areas[north.Id].SumProgrammedGrossArea, areas[north.Id].SumDesignedNetArea));
        Assert.Equal((2, 50m, 75m, 49m), (areas[south.Id].RoomCount, areas[south.Id].SumProgrammedNetArea, areas[south.Id].SumProgrammedGrossArea, areas[south.Id].SumDesignedNetArea));

        var groups = service.GetRoomsInRoomGroups(type).ToDictionary(g => g.RoomGroupId, g => g.Rooms.Select(r => r.Id).OrderBy(i => i).ToList());
        Assert.Equal(new[] { r1 }, groups[north.Id]);
        Assert.Equal(new[] { r2, r3 }, groups[south.Id]);
    }
}
