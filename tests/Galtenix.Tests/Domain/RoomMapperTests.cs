using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DomainModel;

public class RoomMapperTests
{
    [Fact]
    public void A_room_belongs_to_the_project_of_its_level_and_is_in_the_room_programme_when_it_has_a_programmed_area()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        executer.BeginTransaction();
        var levelId = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('P-9', '1', 'Ground floor') RETURNING id", null!));
        executer.ExecuteNonQuery($"INSERT INTO room (level, room_func_no, name, programmed_sqm) VALUES ({levelId}, 'RM-1', 'Office', 12), ({levelId}, 'RM-2', 'Shaft', NULL)", null!);

        var rooms = new DbItemBuilder<Room>(DbItemMapperManager.GetInstance<Room>(), executer)
            .Filter(f => f.Where(r => r.LevelId).IsEqualTo(levelId)).Get().OrderBy(r => r.RoomFunctionNumber).ToList();

        Assert.Equal(new[] { "P-9", "P-9" }, rooms.Select(r => r.ProjectId));
        Assert.Equal(new[] { true, false }, rooms.Select(r => r.InRoomProgram));
    }
}
