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
using static syriVik.Functions;
using PermissionLevel = Domain.PermissionLevel;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The room list window over a level of the project and its quick search, the commands of its
/// requirements, surface finishes and equipment sub-menus, dispatched as VO sends
/// a menu command to the window method its action (menu action table, AppData.InitActions) names.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomItemListWindowTests
{
    private static object Scalar(NpgsqlTestExecuter executer, string sql, params object[] values)
    {
        var parameters = new ParamDictionary();
        for (var i = 0; i < values.Length; i++)
            parameters.Add("p" + i, values[i]);
        return executer.ExecuteScalar(sql, parameters);
    }

    /// <summary>The room list as the program builds it; this machine has no Windows registry of stored column settings.</summary>
    private sealed class RoomList(Project project) : RoomItemListWindow(null, project)
    {
        public override void _ReadColumnSettings()
        {
        }
    }

    private static void Command(RoomItemListWindow window, _Menu menu, int id) =>
        window.MenuCommand(new __Usual(new VO.MenuCommandEvent(menu, id, window)));

    [Fact]
    public void The_list_of_a_level_holds_its_rooms_and_its_menus_give_the_selected_room_requirements_finishes_and_equipment()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        VO.TextBox.Answer = box => VOGUIClasses.Functions.BOXREPLYYES;
        int listType = 0;
        try
        {
            listType = (int)Scalar(executer, "INSERT INTO equipment_list_type (name) VALUES ('Furniture-29') RETURNING id");
            var level = (int)Scalar(executer, "INSERT INTO room_function_structure (project_id, no, name) VALUES ('2901', '1', 'Ground floor') RETURNING id");
            var sub = (int)Scalar(executer, "INSERT INTO room_function_structure (project_id, parent, no, name) VALUES ('2901', @p0, '1', 'Wing') RETURNING id", level);
            Scalar(executer, "INSERT INTO room (level, room_func_no, name) VALUES (@p0, '1.02', 'Store'), (@p1, '1.1.01', 'Lab'), (@p0, '1.01', 'Office')", level, sub);
            var office = (int)Scalar(executer, "SELECT id FROM room WHERE level = @p0 AND name = 'Office'", level);
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "2901", user);
            user.RoomRights = user.RoomSurfaceTreatmentRights = user.EquipmentRights = PermissionLevel.FullAccess;
            ((AppData)project.VOAppData).InitActions();

            var window = new RoomList(project);
            Assert.True(window.Load(new RoomLevel(level, "", project, "", 0), false));
            Assert.Equal(new[] { "Office", "Store", "Lab" }, Names(window));
            window.Search("sto*");
            Assert.Equal(new[] { "Store" }, Names(window));
            window.Load(new RoomLevel(level, "", project, "", 0), false);
            Assert.Equal(office, window.GetSelectedRoom().ID);

            // The sub-menus are built as the window's MenuInit builds them when they open (its
            // clearing and enabling go through the Win32 menu functions this machine lacks).
            var requirements = new RFPCreationMenu(new __Usual(project), 2);
            requirements.BuildMenu(null);
            Command(window, requirements, ID_IDM_FIX_AREA_POS_HEIGHT);
            Assert.Equal(1, Scalar(executer, "SELECT rfp_type FROM room WHERE id = @p0", office));
            Command(window, requirements, ID_IDM_DELETE_RFP);
            Assert.Equal(0, Scalar(executer, "SELECT COALESCE(rfp_type, 0) FROM room WHERE id = @p0", office));

            var finishes = new RoomSurfaceTreatmentCreationMenu(new __Usual(project), 5);
            finishes.BuildMenu(null);
            Command(window, finishes, ID_IDM_FIX_FINISH_AREA_POS_HEIGHT);
            Assert.Equal(1, Scalar(executer, "SELECT room_surface_treatment_type FROM room WHERE id = @p0", office));

            var furniture = project.RoomPreferencesManager.EquipmentListTypeByID(listType);
            var equipment = new EquipmentCreationMenu(project, 3, furniture, window.GetSelectedRooms());
            equipment.BuildMenu(null);
            Command(window, equipment, equipment.GetItemID("_CREATEUNIQUEEQUIPMENTListType"));
            Assert.Equal(1, Scalar(executer, "SELECT type FROM room_equipment_type WHERE room_id = @p0 AND equipment_list_type_id = @p1", office, listType));
        }
        finally
        {
            Scalar(executer, "SELECT delete_room_level(id) FROM room_function_structure WHERE project_id = '2901' AND parent IS NULL");
            Scalar(executer, "DELETE FROM room_equipment_type WHERE equipment_list_type_id = @p0", listType);
            Scalar(executer, "DELETE FROM equipment_list_type WHERE id = @p0", listType);
            Close();
        }
    }

    private static void Close()
    {
        VO.TextBox.Answer = null;
        Container.NinjectInstance?.Unbind<ISqlExecuter>();
        VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
    }

    private static string[] Names(RoomItemListWindow window) =>
        System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(window.Items, item => ((Room)__Usual.ToObject(item)).Name));
}
