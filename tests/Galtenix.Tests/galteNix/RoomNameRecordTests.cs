using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>The room name editor's records write the room names, descriptions and drawing-name rules.</summary>
[Collection("VoQueryLegacyTests")]
public class RoomNameRecordTests
{
    private static T WithDatabase<T>(Func<NpgsqlTestExecuter, Project, T> test)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            return test(executer, project);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM room_name_description WHERE name = 'Office 029'", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM room_drawing_name WHERE name = 'Office 029'", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM room WHERE name = 'Office 029'", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }

    [Fact]
    public void A_new_description_of_a_name_is_saved_with_its_drawing_name_rule()
    {
        WithDatabase((executer, project) =>
        {
            var record = new RoomNameRecordDesc(project, "Small", "OFF-S", 2) { Name = "Office 029" };

            Assert.True(record.Save());
            Assert.Equal(1L, executer.ExecuteScalar("SELECT count(*) FROM room_name_description WHERE name = 'Office 029' AND description = 'Small'", new ParamDictionary()));
            Assert.Equal("OFF-S", executer.ExecuteScalar("SELECT drawing_name FROM room_drawing_name WHERE name = 'Office 029' AND description = 'Small'", new ParamDictionary()));
            Assert.False(record.IsNew);
            return 0;
        });
    }

    [Fact]
    public void Deleting_a_loaded_description_clears_it_from_the_rooms_of_that_name()
    {
        WithDatabase((executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO room_name_description (name, description) VALUES ('Office 029', 'Small')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO room (name, description) VALUES ('Office 029', 'Small'), ('Office 029', 'Large')", new ParamDictionary());
            var query = new SQLQuery("SELECT description FROM room_name_description WHERE name = ?", new __Array(new __Usual[] { "Office 029" }), false);
            var record = new RoomNameRecordDesc { Project = project, Name = "Office 029" };
            Assert.True(record.Load(query));
            query.Close();

            record.Delete();

            Assert.True(record.Save());
            Assert.Equal(0L, executer.ExecuteScalar("SELECT count(*) FROM room_name_description WHERE name = 'Office 029'", new ParamDictionary()));
            Assert.Equal(1L, executer.ExecuteScalar("SELECT count(*) FROM room WHERE name = 'Office 029' AND description IS NULL", new ParamDictionary()));
            Assert.Equal(1L, executer.ExecuteScalar("SELECT count(*) FROM room WHERE name = 'Office 029' AND description = 'Large'", new ParamDictionary()));
            return 0;
        });
    }
}
