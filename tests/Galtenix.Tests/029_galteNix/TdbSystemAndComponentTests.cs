using Frontend.Infrastructure.DI;
using galteNix;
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
/// The technical database (Midafen/TDB) through the project's TdbManager as the program sets it up
/// (WpfAppController.InitLegacyManagers): a system made under a system classification, a component
/// in it, moving the component to another system, and a maintenance routine used for the system.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TdbSystemAndComponentTests
{
    private static void InTdb(string projectNo, Action<NpgsqlTestExecuter, Project> test)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
        try
        {
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", projectNo, "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            GALTENIX.WpfAppController.InitLegacyManagers(project);
            test(executer, project);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tdb_system WHERE project_id = @p", new ParamDictionary { { "p", projectNo } });
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    private static TdbSystem NewSystem(Project project, string number)
    {
        var classification = new TdbSystemClassification(0, "Ventilation", project) { Number = number };
        Assert.True(classification.Save());
        return ((TdbManager)project.TdbManager).CreateNewSystem("Ventilation", classification, classification.ID);
    }

    [Fact]
    public void A_first_system_and_its_component_are_saved_and_numbered_under_the_classification()
    {
        InTdb("57", (executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO tdb_component_classification (classification, name) VALUES ('QA57', 'Fan') ON CONFLICT DO NOTHING", new ParamDictionary());
            var system = NewSystem(project, "3657");
            var type = (TdbComponentClassificationRecord)((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable()["QA57"];

            var component = new TdbSystemLevelItemFactory().CreateChildComponent(system, project, type, "Supply fan");

            Assert.Equal("3657.1", system.Number);
            Assert.Equal("3657.1.1", component.Number);
            var loaded = new TdbComponent(component.ID, project);
            Assert.True(loaded.Load(null));
            Assert.Equal(("Supply fan", "QA57", system.ID), (loaded.Name, loaded.ClassificationCode, loaded.System.ID));
        });
    }

    [Fact]
    public void A_component_moved_to_another_system_takes_that_system_s_number()
    {
        InTdb("59", (executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO tdb_component_classification (classification, name) VALUES ('QA59', 'Pump') ON CONFLICT DO NOTHING", new ParamDictionary());
            var from = NewSystem(project, "3159");
            var to = NewSystem(project, "3259");
            var type = (TdbComponentClassificationRecord)((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable()["QA59"];
            var component = new TdbSystemLevelItemFactory().CreateChildComponent(from, project, type, "Pump");

            Assert.True(to.MoveTo(component));

            Assert.Equal("3259.1.1", component.Number);
            Assert.Equal(to.ID, (int)executer.ExecuteScalar("SELECT system FROM tdb_component WHERE id = @id", new ParamDictionary { { "id", component.ID } }));
        });
    }

    [Fact]
    public void A_maintenance_routine_tells_what_it_is_used_for_and_lists_the_system()
    {
        InTdb("62", (executer, project) =>
        {
            var system = NewSystem(project, "3662");
            var routine = new TdbMaintenance(0, project) { Name = "Filter change", IntervalType = "M", MaintenanceInterval = 6 };
            Assert.True(routine.Save());
            Assert.True(new TdbMaintenanceConnection(system, routine, project).Save());

            var loaded = new TdbMaintenance(routine.ID, project);
            Assert.True(loaded.Load(null));

            Assert.Equal(("Filter change", "3662.1"), (loaded.Name, loaded.UsedFor));
            var used = Assert.Single(loaded.Occurrences);
            Assert.Same(system, ((TdbMaintenanceConnection)__Usual.ToObject(used)).Item);
            executer.ExecuteNonQuery("DELETE FROM tdb_maintenance WHERE id = @id", new ParamDictionary { { "id", routine.ID } });
        });
    }
}
