using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using VO;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// What the legacy room and template choosers rest on (their dialogs read their settings from the
/// Windows registry, which the test machine lacks): the room chooser's level tree and room
/// templates as RoomManager.SelectStandardRoom* hand them out.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomChooseDialogTests
{
    private static object Scalar(NpgsqlTestExecuter executer, string sql, params object[] values)
    {
        var parameters = new ParamDictionary();
        for (var i = 0; i < values.Length; i++)
            parameters.Add("p" + i, values[i]);
        return executer.ExecuteScalar(sql, parameters);
    }

    private static Project OpenProject(NpgsqlTestExecuter executer, string number)
    {
        var project = LegacyProject.Open(executer, number, LegacyProject.Tester());
        ProjectBase.CurrentInstance = project;
        return project;
    }

    private static void Close()
    {
        ProjectBase.CurrentInstance = null;
        Container.NinjectInstance?.Unbind<ISqlExecuter>();
        VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
    }

    [Fact]
    public void The_room_choosers_tree_shows_the_projects_levels_with_their_rooms_not_marked()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = OpenProject(executer, "24");
            var wing = (int)Scalar(executer, "INSERT INTO room_function_structure (project_id, no, name) VALUES ('24', '3', 'Wing') RETURNING id");
            var floor = (int)Scalar(executer, "INSERT INTO room_function_structure (project_id, no, name, parent) VALUES ('24', '1', 'Floor', @p0) RETURNING id", wing);
            var other = (int)Scalar(executer, "INSERT INTO room_function_structure (project_id, no, name) VALUES ('24x', '4', 'Other') RETURNING id");
            Scalar(executer, "INSERT INTO room (level, room_func_no, name, deleted) VALUES (@p0, '3.1.01', 'Office east', false), (@p0, '3.1.02', 'Office west', true), (@p1, '4.01', 'Office north', false)", floor, other);

            // As RoomChooseDialog builds its choose tab: the caller's condition and the deleted filter.
            var tree = new RoomLevelChooseTreeWindow(null, project, " deleted is false", false, null);

            var items = tree.GetLevelItems().Select(u => __Usual.ToObject(u)).ToList();
            Assert.Equal(new[] { ("3", 0), ("3.1", 1) }, items.OfType<RoomLevel>().Select(l => (l.FullNo, l.NoMembers)));
            Assert.Equal(new[] { "Office east" }, items.OfType<RoomLevelItem>().Select(r => ((Room)r.DBItem).Name));
        }
        finally
        {
            Scalar(executer, "SELECT delete_room_level(id) FROM room_function_structure WHERE project_id IN ('24', '24x') AND parent IS NULL");
            Close();
        }
    }

    [Fact]
    public void An_equipment_template_is_saved_with_its_list_type_and_read_back_as_one()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var listType = 0;
        try
        {
            var project = OpenProject(executer, "34");
            listType = (int)Scalar(executer, "INSERT INTO equipment_list_type (name) VALUES ('Furniture-34') RETURNING id");
            var template = new StandardRoom(0, project) { Name = "Office furniture", RoomFunctionNumber = "T34.1", TemplateType = "E", EquipmentListTypeId = listType };
            Assert.True(template.Save());

            var loaded = new StandardRoom(template.ID, project);
            Assert.True(loaded.IsEquipmentTemplate);
            Assert.Equal(("Office furniture", "T34.1"), (loaded.Name, loaded.RoomFunctionNumber));
            Assert.Equal(listType, Scalar(executer, "SELECT equipment_list_type_id FROM standard_room WHERE id = @p0", template.ID));
        }
        finally
        {
            Scalar(executer, "DELETE FROM standard_room WHERE room_func_no = 'T34.1'");
            Scalar(executer, "DELETE FROM equipment_list_type WHERE id = @p0", listType);
            Close();
        }
    }
}
