using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>The legacy records query through the program's container, which other tests configure too.</summary>
[Collection("VoQueryLegacyTests")]
public class ImportRoomTests
{
    // A room read from the import is written with its queued measurement in one save.
    [Fact]
    public void An_imported_room_is_inserted_on_its_level_together_with_its_queued_measurement()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        var levelId = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (no, name) VALUES ('L030', 'Import 030') RETURNING id", new ParamDictionary());
        try
        {
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var roomId = Convert.ToInt32(executer.ExecuteScalar("SELECT nextval('room_id_seq')", new ParamDictionary()));
            var room = new ImportRoom(roomId, project, levelId) { Name = "Lab 030", DrawingName = "LAB-1" };

            Assert.True(room.SetMeasurment(2, 3.5));
            Assert.True(room.Save());

            Assert.Equal(levelId, executer.ExecuteScalar($"SELECT level FROM room WHERE id = {roomId} AND name = 'Lab 030' AND drawing_name = 'LAB-1'", new ParamDictionary()));
            Assert.Equal(3.5m, executer.ExecuteScalar($"SELECT value FROM room_measurement WHERE room_id = {roomId} AND type = 2", new ParamDictionary()));
        }
        finally
        {
            executer.ExecuteNonQuery($"DELETE FROM room WHERE level = {levelId}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM room_function_structure WHERE id = {levelId}", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
