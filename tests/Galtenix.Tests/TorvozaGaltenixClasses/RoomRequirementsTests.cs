using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// A room's requirements and surface finishes on a room of the legacy project: copied
/// from a template, a template's, derived from one or its own, and taken away again by an admin
/// only. (The room list's menus that call these stand in no file.)
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomRequirementsTests
{
    [Fact]
    public void A_room_takes_a_templates_requirements_and_only_an_admin_takes_them_away()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int level = 0, template = 0;
        try
        {
            level = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('28', '1', 'Ward') RETURNING id", new ParamDictionary());
            var id = (int)executer.ExecuteScalar($"INSERT INTO room (level, room_func_no, name) VALUES ({level}, '1.01', 'Bed room') RETURNING id", new ParamDictionary());
            template = (int)executer.ExecuteScalar("INSERT INTO standard_room (room_func_no, name, template_type) VALUES ('R-28', 'Bed room', 'R') RETURNING id", new ParamDictionary());
            executer.ExecuteNonQuery($"INSERT INTO rfp_data_std_room (room, flag_no, group_no, group_element_no, field_no, numeric_data) VALUES ({template}, '10', '1', '1', '1', 2)", new ParamDictionary());
            // Rights after the start: for room users the room manager reads the Windows registry.
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "28", user);
            user.RoomRights = PermissionLevel.Write;
            long Values() => (long)executer.ExecuteScalar($"SELECT count(*) FROM rfp_data_room WHERE room = {id}", new ParamDictionary());

            var room = new Room(id, project);
            room.CreateCopiedRFP(template);
            Assert.Equal((IRFPType.UNIQUE, 1L), (room.RFPType, Values()));

            room.CreateStandardRFP(template);
            Assert.Equal((IRFPType.FROM_STANDARD, template), (room.RFPType, room.RFPStandardRoom));
            room.CreateDerivedRFP(template);
            Assert.Equal((IRFPType.DERIVED, template), (new Room(id, project).RFPType, room.RFPStandardRoom));

            room.CreateUniqueRFP();
            Assert.Equal(IRFPType.UNIQUE, room.RFPType);
            Assert.False(room.DeleteRFP());
            Assert.Equal(IRFPType.UNIQUE, new Room(id, project).RFPType);

            user.RoomRights = PermissionLevel.FullAccess;
            Assert.True(room.DeleteRFP());
            Assert.Equal((IRFPType.NOT_CREATED, 0L), (room.RFPType, Values()));
        }
        finally
        {
            Cleanup(executer, level, template);
        }
    }

    [Fact]
    public void A_room_takes_a_templates_surface_finishes_and_only_an_admin_takes_them_away()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int level = 0, template = 0;
        try
        {
            level = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('29', '1', 'Ward') RETURNING id", new ParamDictionary());
            var id = (int)executer.ExecuteScalar($"INSERT INTO room (level, room_func_no, name) VALUES ({level}, '1.01', 'Bed room') RETURNING id", new ParamDictionary());
            template = (int)executer.ExecuteScalar("INSERT INTO standard_room (room_func_no, name, template_type) VALUES ('S-29', 'Painted', 'S') RETURNING id", new ParamDictionary());
            executer.ExecuteNonQuery($"INSERT INTO room_surface_treatment_data_std_room (room, flag_no, group_no, group_element_no, field_no, text_data) VALUES ({template}, '10', '1', '1', '1', 'white')", new ParamDictionary());
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "29", user);
            user.RoomSurfaceTreatmentRights = PermissionLevel.Write;
            long Values() => (long)executer.ExecuteScalar($"SELECT count(*) FROM room_surface_treatment_data_room WHERE room = {id}", new ParamDictionary());

            var room = new Room(id, project);
            room.CreateCopiedRoomSurfaceTreatment(template);
            Assert.Equal((IRoomSurfaceTreatmentType.UNIQUE, 1L), (room.RoomSurfaceTreatmentType, Values()));

            room.CreateStandardRoomSurfaceTreatment(template);
            Assert.Equal((IRoomSurfaceTreatmentType.FROM_STANDARD, template), (room.RoomSurfaceTreatmentType, room.RoomSurfaceTreatmentStandardRoom));
            room.CreateDerivedRoomSurfaceTreatment(template);
            Assert.Equal(IRoomSurfaceTreatmentType.DERIVED, new Room(id, project).RoomSurfaceTreatmentType);

            room.CreateUniqueRoomSurfaceTreatment();
            Assert.False(room.DeleteRoomSurfaceTreatment());
            Assert.Equal(IRoomSurfaceTreatmentType.UNIQUE, new Room(id, project).RoomSurfaceTreatmentType);

            user.RoomSurfaceTreatmentRights = PermissionLevel.FullAccess;
            Assert.True(room.DeleteRoomSurfaceTreatment());
            Assert.Equal((IRoomSurfaceTreatmentType.NOT_CREATED, 0L), (room.RoomSurfaceTreatmentType, Values()));
        }
        finally
        {
            Cleanup(executer, level, template);
        }
    }

    private static void Cleanup(NpgsqlTestExecuter executer, int level, int template)
    {
        executer.ExecuteNonQuery($"DELETE FROM room_surface_treatment_data_room WHERE room IN (SELECT id FROM room WHERE level = {level})", new ParamDictionary());
        executer.ExecuteNonQuery($"DELETE FROM room WHERE level = {level}", new ParamDictionary());
        executer.ExecuteNonQuery($"DELETE FROM room_function_structure WHERE id = {level}", new ParamDictionary());
        executer.ExecuteNonQuery($"DELETE FROM room_surface_treatment_data_std_room WHERE room = {template}", new ParamDictionary());
        executer.ExecuteNonQuery($"DELETE FROM standard_room WHERE id = {template}", new ParamDictionary());
        Container.NinjectInstance?.Unbind<ISqlExecuter>();
        VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
    }
}
