using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The rooms and room levels of a project through the legacy managers as the client sets them up
/// (WpfAppController.InitLegacyManagers): the room list and the room-level tree.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomManagerTests
{
    private static object Scalar(NpgsqlTestExecuter executer, string sql, params object[] values)
    {
        var parameters = new ParamDictionary();
        for (var i = 0; i < values.Length; i++)
            parameters.Add("p" + i, values[i]);
        return executer.ExecuteScalar(sql, parameters);
    }

    /// <summary>
    /// The user gets the rights after the managers start: for room users the room manager reads
    /// the last used view filter from the Windows registry, which the test machine lacks.
    /// </summary>
    private static Project OpenProject(NpgsqlTestExecuter executer, string number, PermissionLevel admRights, PermissionLevel roomRights)
    {
        var user = LegacyProject.Tester();
        var project = LegacyProject.Open(executer, number, user);
        user.AdmRights = admRights;
        user.RoomRights = roomRights;
        return project;
    }

    private static void Close(NpgsqlTestExecuter executer, string number)
    {
        Scalar(executer, "SELECT delete_room_level(id) FROM room_function_structure WHERE project_id IN (@p0, @p0 || 'x') AND parent IS NULL", number);
        VO.TextBox.Answer = null;
        Container.NinjectInstance?.Unbind<ISqlExecuter>();
        VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
    }

    [Fact]
    public void The_room_list_holds_the_projects_rooms_and_a_marked_room_is_unmarked_once_confirmed()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var questions = 0;
        VO.TextBox.Answer = box => { questions++; return VOGUIClasses.Functions.BOXREPLYYES; };
        try
        {
            var project = OpenProject(executer, "22", PermissionLevel.None, PermissionLevel.FullAccess);
            var level = (int)Scalar(executer, "INSERT INTO room_function_structure (project_id, no, name) VALUES ('22', '1', 'Ground floor') RETURNING id");
            var other = (int)Scalar(executer, "INSERT INTO room_function_structure (project_id, no, name) VALUES ('22x', '1', 'Other') RETURNING id");
            Scalar(executer, "INSERT INTO room (level, room_func_no, name) VALUES (@p0, '1.02', 'Store'), (@p0, '1.01', 'Office'), (@p1, '1.03', 'Hall')", level, other);
            var store = (int)Scalar(executer, "SELECT id FROM room WHERE level = @p0 AND name = 'Store'", level);
            var manager = (RoomManager)project.RoomManager;

            Assert.True(manager.GetItems(""));
            var listed = new List<string>();
            for (; manager.Has(); manager.Skip(1))
                listed.Add(manager.GetItemTextValue());
            manager.EndGet();
            Assert.Equal(new[] { "1.01 - Office", "1.02 - Store" }, listed);

            var room = new Room(store, project);
            room.Mark("moved out");
            Assert.True((bool)room.IsMarked);
            manager.UnmarkRooms(new __Array(new __Usual[] { room }));

            Assert.Equal(1, questions);
            Assert.False((bool)room.IsMarked);
            Assert.Equal(false, Scalar(executer, "SELECT deleted FROM room WHERE id = @p0", store));
            Assert.Equal("moved out", Scalar(executer, "SELECT note FROM log_room WHERE room = @p0", store));
        }
        finally
        {
            Close(executer, "22");
        }
    }

    [Fact]
    public void A_level_made_in_the_tree_gets_its_full_number_is_renamed_and_goes_with_its_sublevels_and_rooms()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var questions = 0;
        VO.TextBox.Answer = box => { questions++; return VOGUIClasses.Functions.BOXREPLYYES; };
        try
        {
            var project = OpenProject(executer, "23", PermissionLevel.Write, PermissionLevel.Write);
            var top = new RoomLevelTopItem(0, "Project", project);
            var factory = new RoomLevelItemFactory(project);
            var building = (RoomLevel)factory.CreateChild(top, project);
            building.Number = "2";
            building.Name = "Building";
            Assert.True(building.Save());
            var floor = (RoomLevel)factory.CreateChild(building, project);
            floor.Number = "1";
            floor.Name = "Floor";
            Assert.True(floor.Save());
            Assert.Equal("2.1", floor.FullNo);
            Scalar(executer, "INSERT INTO room (level, room_func_no, name, programmed_sqm) VALUES (@p0, '2.1.01', 'Office', 12)", floor.ID);

            floor.Name = "First floor";
            Assert.True(floor.Save());
            var loaded = new RoomLevel(building.ID, "", project, "", 0);
            Assert.True(loaded.Load(null));
            Assert.Equal(("Building", "2"), (loaded.Name, loaded.Number));
            var reloaded = new RoomLevel(floor.ID, "", project, "", 0);
            Assert.True(reloaded.Load(null));
            Assert.Equal(("First floor", 1), (reloaded.Name, reloaded.NoMembers));

            Assert.True(loaded.Remove());
            Assert.Equal(1, questions);
            Assert.Equal(0L, Scalar(executer, "SELECT count(*) FROM room_function_structure WHERE project_id = '23'"));
            Assert.Equal(0L, Scalar(executer, "SELECT count(*) FROM room WHERE level = @p0", floor.ID));
        }
        finally
        {
            Close(executer, "23");
        }
    }
}
