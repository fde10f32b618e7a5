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
/// in it, a component made standard, moving a component to another system, a maintenance routine
/// used for a system, a component's relations, the quick search of the choose dialogs and the
/// toolbar, document folders, and the contracts offered (the bulk edit dialog's choice).
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TdbSystemAndComponentTests
{
    private static void InTdb(string projectNo, Action<NpgsqlTestExecuter, Project> test)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            test(executer, LegacyProject.Open(executer, projectNo, LegacyProject.Tester()));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tdb_system WHERE project_id LIKE @p", new ParamDictionary { { "p", projectNo + "%" } });
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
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

    [Fact]
    public void A_component_lists_its_related_components_and_systems_with_their_roles()
    {
        InTdb("60", (executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO tdb_component_classification (classification, name) VALUES ('QA60', 'Valve') ON CONFLICT DO NOTHING", new ParamDictionary());
            var system = NewSystem(project, "3660");
            var served = NewSystem(project, "3760");
            var type = (TdbComponentClassificationRecord)((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable()["QA60"];
            var factory = new TdbSystemLevelItemFactory();
            var pump = factory.CreateChildComponent(system, project, type, "Pump");
            var valve = factory.CreateChildComponent(system, project, type, "Valve");
            Assert.True(new TdbComponentConnection(valve, pump, "feeds", project).Save());
            Assert.True(new TdbComponentSystemConnection(served, pump, "serves", project).Save());

            var relations = pump.Relations.Select(r => (TdbConnection)__Usual.ToObject(r)).Select(r => (r.Related.ID, r.Role));

            Assert.Equal(new[] { (valve.ID, "feeds"), (served.ID, "serves") }, relations);

            // The component tab window's relation page lists them, relating item, role, related item.
            project.WindowCacheProvider = new NoWindowCaches();
            var page = (TdbComponentRelationListWindow)__Usual.ToObject(new galteNix.TdbComponentTabWindow(null!, project).TabControl.GetTabPage(2));
            Assert.True(page.Load(pump, true));
            Assert.Equal(2, page.ListView.ItemCount);
            Assert.Equal("feeds", page.ListView.GetItemAttributes(1).GetText(XSharp.RT.Functions.String2Symbol("Role")));
        });
    }

    [Fact]
    public void The_quick_search_finds_the_project_s_systems_and_components_by_number_or_name()
    {
        InTdb("61", (executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO tdb_component_classification (classification, name) VALUES ('QA61', 'Heater') ON CONFLICT DO NOTHING", new ParamDictionary());
            var system = NewSystem(project, "3661");
            var type = (TdbComponentClassificationRecord)((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable()["QA61"];
            var heater = new TdbSystemLevelItemFactory().CreateChildComponent(system, project, type, "Heater 61");
            executer.ExecuteNonQuery("INSERT INTO tdb_system (project_id, classification_id, name) VALUES ('61b', @c, 'Other project')", new ParamDictionary { { "c", system.ClassificationId } });

            var found = ((TdbManager)project.TdbManager).SearchComponentsAndSystems("3661", "3661", "", "", 0u, false, true);

            Assert.Equal(new[] { system.ID, heater.ID }, found.Select(f => ((DBItem)__Usual.ToObject(f)).ID));
        });
    }

    [Fact]
    public void A_new_document_folder_takes_the_next_free_number_after_its_name()
    {
        InTdb("63", (executer, project) =>
        {
            var factory = new TdbFileFolderFactory(project);
            var top = new TdbFolderTopItem(0, "Documents", project);
            try
            {
                var names = Enumerable.Range(0, 3).Select(_ => ((TdbFileFolder)factory.CreateChild(top, project)).Name).ToArray();

                Assert.Equal(new[] { names[0], names[0] + "1", names[0] + "2" }, names);
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM tdb_file_folder WHERE project_id = '63'", new ParamDictionary());
            }
        });
    }

    [Fact]
    public void The_twelfth_new_document_folder_gets_a_name_of_its_own()
    {
        InTdb("65", (executer, project) =>
        {
            var factory = new TdbFileFolderFactory(project);
            var top = new TdbFolderTopItem(0, "Documents", project);
            try
            {
                var names = Enumerable.Range(0, 12).Select(_ => ((TdbFileFolder)factory.CreateChild(top, project)).Name).ToArray();

                Assert.Equal(names[0] + "11", names[11]);
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM tdb_file_folder WHERE project_id = '65'", new ParamDictionary());
            }
        });
    }

    [Fact]
    public void A_component_made_standard_shows_the_standard_which_gets_the_component_s_type_once_asked()
    {
        var questions = 0;
        VO.TextBox.Answer = box => { questions++; return VOGUIClasses.Functions.BOXREPLYYES; };
        try
        {
            InTdb("57s", (executer, project) =>
            {
                executer.ExecuteNonQuery("INSERT INTO tdb_component_classification (classification, name) VALUES ('QA57s', 'Fan') ON CONFLICT DO NOTHING", new ParamDictionary());
                var system = NewSystem(project, "3757");
                var type = (TdbComponentClassificationRecord)((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable()["QA57s"];
                var component = new TdbSystemLevelItemFactory().CreateChildComponent(system, project, type, "Exhaust fan");
                var standard = new TdbStandardComponent(0, project) { Name = "Fan X-200" };
                Assert.True(standard.Save());

                Assert.True(component.MakeStandard(standard, true));

                var loaded = new TdbComponent(component.ID, project);
                Assert.True(loaded.Load(null));
                Assert.Equal((1, "Fan X-200"), (questions, loaded.StandardComponentName));
                Assert.Equal(1L, executer.ExecuteScalar("SELECT count(*) FROM tdb_standard_component_classification WHERE standard_component = @s AND classification = 'QA57s'", new ParamDictionary { { "s", standard.ID } }));
                executer.ExecuteNonQuery("DELETE FROM tdb_standard_component WHERE id = @s", new ParamDictionary { { "s", standard.ID } });
            });
        }
        finally
        {
            VO.TextBox.Answer = null;
        }
    }

    [Fact]
    public void A_user_limited_to_a_contract_is_offered_it_alone_and_new_systems_get_it()
    {
        InTdb("58", (executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO tdb_contract (no, name, project_id) VALUES ('K1', 'Heating', '58'), ('K2', 'Plumbing', '58')", new ParamDictionary());
            try
            {
                string[] Choices() => ((TdbManager)project.TdbManager).Contracts.Select(c => (string)((__Array)__Usual.ToObject(c))[1]).ToArray();
                Assert.Equal(new[] { "", "K1", "K2" }, Choices());

                executer.ExecuteNonQuery("INSERT INTO tdb_contract_user_map (contract_no, project_id, username) VALUES ('K2', '58', current_user)", new ParamDictionary());
                GALTENIX.WpfAppController.InitLegacyManagers(project);

                Assert.Equal(new[] { "K2" }, Choices());
                Assert.Equal("K2", NewSystem(project, "3958").ContractNo);
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM tdb_contract_user_map WHERE project_id = '58'", new ParamDictionary());
                executer.ExecuteNonQuery("DELETE FROM tdb_contract WHERE project_id = '58'", new ParamDictionary());
            }
        });
    }
}
