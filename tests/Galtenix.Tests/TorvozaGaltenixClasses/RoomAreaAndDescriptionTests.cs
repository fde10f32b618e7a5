using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// The values the room import writes through the room: its named programmed areas (sqm_name, room_sqm; Room.SetSqm) and
/// its descriptions (room_description; RoomDescriptionImportAttribute through AbstractRoom.Get/SetRoomDescription).
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomAreaAndDescriptionTests
{
    // Each name's area is stored, the programmed area is their sum, a negative area is refused by the check the error
    // translation names (CheckConstraintViolation).
    [Fact]
    public void A_rooms_named_areas_and_descriptions_are_stored_as_the_import_writes_them()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int level = 0;
        try
        {
            executer.ExecuteNonQuery("INSERT INTO sqm_name (name) VALUES ('Net 37s'), ('Side 37s')", new ParamDictionary());
            level = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('37s', '1', 'Ward') RETURNING id", new ParamDictionary());
            var id = (int)executer.ExecuteScalar($"INSERT INTO room (level, room_func_no, name) VALUES ({level}, '1.01', 'Lab') RETURNING id", new ParamDictionary());
            var project = LegacyProject.Open(executer, "37s", LegacyProject.Tester());
            var room = new Room(id, project);

            Assert.True(room.SetSqm("Net 37s", 8));
            Assert.True(room.SetSqm("Side 37s", 4.5));
            Assert.Equal(12.5, (double)room.ProgrammedSqm);
            Assert.Equal(4.5, (double)new Room(id, project).GetSqm("Side 37s"));
            Assert.Equal("room_sqm_sqm_check", Assert.Throws<Npgsql.PostgresException>(() => room.SetSqm("Net 37s", -1)).ConstraintName);
            Assert.Equal(8m, executer.ExecuteScalar($"SELECT sqm FROM room_sqm WHERE room = {id} AND name = 'Net 37s'", new ParamDictionary()));

            // A description is replaced, and an empty one removed.
            Assert.True(room.SetRoomDescription("Use 37s", "Teaching") && room.SetRoomDescription("Use 37s", "Research"));
            Assert.Equal("Research", new Room(id, project).GetRoomDescription("Use 37s"));
            Assert.True(room.SetRoomDescription("Use 37s", ""));
            Assert.Equal("", room.GetRoomDescription("Use 37s"));
        }
        finally
        {
            executer.ExecuteNonQuery($"DELETE FROM sqm_name WHERE name LIKE '% 37s'; DELETE FROM room WHERE level = {level}; DELETE FROM room_function_structure WHERE id = {level}", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    // The several-rooms detail dialog (RoomMulipleDBItemDetailDialog) hands each ticked field to a RoomCollection,
    // which writes them in one UPDATE; a field handed twice is written once, with its last value.
    [Fact]
    public void A_field_given_twice_to_a_room_collection_is_saved_with_its_last_value()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int level = 0;
        try
        {
            level = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('43s', '1', 'Ward') RETURNING id", new ParamDictionary());
            var id = (int)executer.ExecuteScalar($"INSERT INTO room (level, room_func_no, name) VALUES ({level}, '1.01', 'Lab') RETURNING id", new ParamDictionary());
            var project = LegacyProject.Open(executer, "43s", LegacyProject.Tester());
            var rooms = new RoomCollection(project) { Items = new XSharp.__Array(new XSharp.__Usual[] { new Room(id, project) }) };

            rooms.AssignValue(new XSharp.__Symbol("NAME"), XSharp.__Usual._NIL, "Office");
            rooms.AssignValue(new XSharp.__Symbol("NAME"), XSharp.__Usual._NIL, "Store");

            Assert.True(rooms.Save());
            Assert.Equal("Store", executer.ExecuteScalar($"SELECT name FROM room WHERE id = {id}", new ParamDictionary()));
        }
        finally
        {
            executer.ExecuteNonQuery($"DELETE FROM room WHERE level = {level}; DELETE FROM room_function_structure WHERE id = {level}", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
