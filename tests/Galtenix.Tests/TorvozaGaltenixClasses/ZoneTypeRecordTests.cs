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

/// <summary>Zone types. The legacy records query through the program's container, which other tests configure too.</summary>
[Collection("VoQueryLegacyTests")]
public class ZoneTypeRecordTests
{
    [Fact]
    public void A_zone_type_is_inserted_renamed_by_its_old_name_and_read_back_by_the_new_one()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            // A rerun on the same database starts from no zone type of these names.
            executer.ExecuteNonQuery("DELETE FROM zone_type WHERE name IN ('Office 030', 'Offices 030')", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var zoneType = new ZoneType(0, "Office 030", project) { IsNew = true, Description = "Wet benches" };
            Assert.True(zoneType.Save());

            var inserted = new ZoneType(0, "Office 030", project);
            Assert.True(inserted.Load(null));
            Assert.Equal("Wet benches", inserted.Description);

            zoneType.Name = "Offices 030";
            zoneType.Description = "Desk areas";
            Assert.True(zoneType.Save());

            var loaded = new ZoneType(0, "Offices 030", project);
            Assert.True(loaded.Load(null));
            Assert.Equal("Desk areas", loaded.Description);
            Assert.Equal(0L, executer.ExecuteScalar("SELECT count(*) FROM zone_type WHERE name = 'Office 030'", new ParamDictionary()));
        }
        finally
        {
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
