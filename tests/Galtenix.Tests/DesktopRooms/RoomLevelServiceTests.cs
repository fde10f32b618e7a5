using Domain;
using Domain.Services.Rooms;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// Copying and moving a room level through 005's room-level service as 027's commands
    /// call it, on the test database (the commands' own step holds the number window, a WPF type).
    /// </summary>
    public sealed class RoomLevelServiceTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
        private readonly RoomLevelService service;

        public RoomLevelServiceTests()
        {
            executer.BeginTransaction();
            service = new RoomLevelService(executer, new NpgsqlTestItemBuilderFactory(executer));
        }

        public void Dispose() => executer.Dispose();

        private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null!));

        private int Level(string no, int? parent) =>
            Scalar($"INSERT INTO room_function_structure (project_id, no, name, parent) VALUES ('P-1', '{no}', 'Level {no}', {(parent?.ToString() ?? "NULL")}) RETURNING id");

        [Fact]
        public void A_copied_level_takes_its_child_levels_and_rooms_under_the_target()
        {
            var source = Level("1", null);
            var child = Level("1.1", source);
            Scalar($"INSERT INTO room (level, room_func_no, name) VALUES ({child}, '101', 'Lab') RETURNING id");
            Scalar($"INSERT INTO room (level, room_func_no, name, deleted) VALUES ({child}, '102', 'Gone', true) RETURNING id");
            var target = service.Get(Level("2", null));
            Assert.False(service.ExistsRoomLevelNumberInRoomLevel("1", target));

            var copy = service.Get(service.CopyRoomLevelIntoRoomLevel(service.Get(source), target, "1"));

            Assert.Equal((target.Id, "1", "P-1"), (copy.ParentId!.Value, copy.Number, copy.ProjectId));
            Assert.Equal(new[] { "1" }, service.GetRoomChildLevelNumbers(target));
            var childCopy = service.Get(Scalar($"SELECT id FROM room_function_structure WHERE parent = {copy.Id}"));
            Assert.Equal(("1.1", "Lab"), (childCopy.Number, Assert.Single(childCopy.Rooms).Name));
            Assert.Equal(2, service.Get(child).Rooms.Count);
        }

        [Fact]
        public void A_moved_level_goes_to_the_projects_root_with_its_subtree()
        {
            var parent = Level("3", null);
            var source = Level("3.1", parent);
            var child = Level("3.1.1", source);
            var other = new ProjectEntity { Id = "P-2", Name = "Other" };

            Assert.True(service.MoveRoomLevelIntoProject(service.Get(source), other, "3.1"));

            Assert.Equal("P-2", executer.ExecuteScalar($"SELECT project_id FROM room_function_structure WHERE id = {source} AND parent IS NULL AND no = '3.1'", null!));
            Assert.Equal("P-2", executer.ExecuteScalar($"SELECT project_id FROM room_function_structure WHERE id = {child} AND parent = {source}", null!));
            Assert.Equal(new[] { "3.1" }, service.GetProjectRootChildLevelNumbers(other));
            Assert.True(service.ExistsRoomLevelNumberAsRootInProject("3.1", other));
        }
    }
}
