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

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// The TDB view's list of a system classification chosen in its tree (TdbViewWindow.FillListFromClassification)
/// through the project's TdbManager as the program sets it up: the classification's systems, with the
/// recursive choice those of the classifications below it, kept by the tree's system-number filter, and the
/// components of those systems. Copying a specification (a component's as it shows it: its own values
/// over its standard component's) to another component or into a standard component.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TdbListAndSpecificationTests
{
    [Fact]
    public void A_classification_lists_its_systems_those_below_it_when_recursive_and_their_components()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = LegacyProject.Open(executer, "P3056", LegacyProject.Tester());
            executer.ExecuteNonQuery(@"
                INSERT INTO tdb_system_classification (id, parent, name, system_number) VALUES (30561, NULL, 'Ventilation', '3056'), (30562, 30561, 'Supply', '30561');
                INSERT INTO tdb_system (project_id, name, classification_id) VALUES ('P3056', 'Main', 30561), ('P3056', 'Wing', 30562), ('P3057', 'Other', 30562);
                INSERT INTO tdb_component_classification (classification, name) VALUES ('QA3056', 'Fan') ON CONFLICT DO NOTHING;
                INSERT INTO tdb_component (system, classification, name, project_id) SELECT id, 'QA3056', 'Fan of ' || name, project_id FROM tdb_system WHERE project_id = 'P3056';",
                new ParamDictionary());
            var manager = (TdbManager)project.TdbManager;

            string[] Numbers(__Array items) => Functions.ToDotNetArray(items).Cast<TdbSystem>().Select(s => s.Number).ToArray();
            Assert.Equal(new[] { "3056.1" }, Numbers(manager.GetSystemsByClassification(30561, "", false)));
            Assert.Equal(new[] { "3056.1", "30561.1" }, Numbers(manager.GetSystemsByClassification(30561, "", true)));
            Assert.Equal(new[] { "30561.1" }, Numbers(manager.GetSystemsByClassification(30561, "30561%", true)));

            var components = Functions.ToDotNetArray((__Array)manager.GetComponentsByClassification(30561, "", true)).Cast<TdbComponent>().ToList();
            Assert.Equal(new[] { ("3056.1.1", "Fan of Main"), ("30561.1.1", "Fan of Wing") }, components.Select(c => (c.Number, c.Name)));
            Assert.Equal("Fan", components[0].ClassificationName);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tdb_system WHERE project_id IN ('P3056', 'P3057'); DELETE FROM tdb_system_classification WHERE id IN (30562, 30561)", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    [Fact]
    public void A_copied_specification_is_the_source_component_s_own_values_over_its_standard_s()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = LegacyProject.Open(executer, "P3059", LegacyProject.Tester());
            executer.ExecuteNonQuery(@"
                INSERT INTO tdb_flag (flag_no) VALUES ('3059'); INSERT INTO tdb_group (flag_no, group_no) VALUES ('3059', '1');
                INSERT INTO tdb_group_element (flag_no, group_no, group_element_no) VALUES ('3059', '1', '1');
                INSERT INTO tdb_field (flag_no, group_no, group_element_no, field_no, type) VALUES ('3059', '1', '1', '1', 'C'), ('3059', '1', '1', '2', 'N');
                INSERT INTO tdb_standard_component (id, name) VALUES (30590, 'Fan type'), (30593, 'Copy');
                INSERT INTO tdb_component (id, name, standard_component_id, is_unique, project_id) VALUES (30591, 'Fan', 30590, false, 'P3059'), (30592, 'Other', NULL, true, 'P3059');
                INSERT INTO tdb_data_standard_component (standard_component_id, flag_no, group_no, group_element_no, field_no, text_data, numeric_data)
                  VALUES (30590, '3059', '1', '1', '1', 'red', NULL), (30590, '3059', '1', '1', '2', NULL, 5);
                INSERT INTO tdb_data_component (component_id, flag_no, group_no, group_element_no, field_no, numeric_data) VALUES (30591, '3059', '1', '1', '2', 7);
                INSERT INTO tdb_data_component (component_id, flag_no, group_no, group_element_no, field_no, text_data) VALUES (30592, '3059', '1', '1', '1', 'old');",
                new ParamDictionary());
            string Values(string table, string key, int id) => (string)executer.ExecuteScalar(
                $"SELECT string_agg(field_no || '=' || coalesce(text_data, numeric_data::text), ',' ORDER BY field_no) FROM {table} WHERE {key} = {id}", new ParamDictionary());

            Assert.True(new TdbComponent(30592, project).CopySpesificationFrom(30591));
            Assert.True(new TdbStandardComponent(30593, project).CopySpesificationFromComponent(new TdbComponent(30591, project)));

            Assert.Equal("1=red,2=7", Values("tdb_data_component", "component_id", 30592));
            Assert.Equal("1=red,2=7", Values("tdb_data_standard_component", "standard_component_id", 30593));
        }
        finally
        {
            executer.ExecuteNonQuery(@"DELETE FROM tdb_data_component WHERE component_id IN (30591, 30592); DELETE FROM tdb_data_standard_component WHERE standard_component_id IN (30590, 30593);
                DELETE FROM tdb_component WHERE id IN (30591, 30592); DELETE FROM tdb_standard_component WHERE id IN (30590, 30593); DELETE FROM tdb_flag WHERE flag_no = '3059'", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    /// <summary>
    /// A component's log (the TDB tab window's log button: the Midafen log view of a component): the component's own
    /// log entries and its standard component's entries of values the component does not set itself.
    /// </summary>
    [Fact]
    public void A_components_log_holds_its_own_entries_and_its_standard_s_entries_of_values_it_does_not_set()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = LegacyProject.Open(executer, "P3057", LegacyProject.Tester());
            executer.ExecuteNonQuery(@"
                INSERT INTO tdb_system_classification (id, name, system_number) VALUES (30571, 'Heating', '3057');
                INSERT INTO tdb_system (id, project_id, name, classification_id) VALUES (30571, 'P3057', 'Main', 30571);
                INSERT INTO tdb_standard_component (id, name) VALUES (30570, 'Pump type');
                INSERT INTO tdb_component (id, system, name, standard_component_id, is_unique, project_id) VALUES (30572, 30571, 'Pump', 30570, false, 'P3057');
                INSERT INTO tdb_data_component (component_id, flag_no, group_no, group_element_no, field_no, numeric_data) VALUES (30572, '3057', '1', '1', '2', 7);
                INSERT INTO tdb_component_log (component_id, time, username, field, old_value, new_value) VALUES (30572, '2026-01-02', 'ann', 'name', 'Pmp', 'Pump');
                INSERT INTO tdb_standard_component_log (standard_component_id, time, username, field, old_value, new_value, flag_no, group_no, group_element_no, field_no)
                  VALUES (30570, '2026-01-01', 'bob', 'Colour', '', 'red', '3057', '1', '1', '1'), (30570, '2026-01-03', 'cid', 'Power', '5', '6', '3057', '1', '1', '2');",
                new ParamDictionary());

            var records = LogViewWindowItem.ReadLogRecords(LogViewWindowItem.BuildLogs(project, "ENUM_LOG_VIEW_TYPE_MIDAFEN"),
                new SearchViewWindowResult(0, project), new TdbComponent(30572, project));

            Assert.Equal(new[] { ("ann", "3057.1.1"), ("bob", "3057.1.1") },
                Functions.ToDotNetArray(records).Cast<LogRecordSimple>().Select(r => (r.User, r.ItemNo)).OrderBy(r => r.User));
        }
        finally
        {
            executer.ExecuteNonQuery(@"DELETE FROM tdb_component_log WHERE component_id = 30572; DELETE FROM tdb_standard_component_log WHERE standard_component_id = 30570;
                DELETE FROM tdb_data_component WHERE component_id = 30572; DELETE FROM tdb_system WHERE id = 30571; DELETE FROM tdb_standard_component WHERE id = 30570;
                DELETE FROM tdb_system_classification WHERE id = 30571", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    /// <summary>The component log of the whole project (the Midafen log view with no item chosen, its component log ticked) lists the project's components' entries and not another project's.</summary>
    [Fact]
    public void The_projects_component_log_leaves_out_another_projects_components()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = LegacyProject.Open(executer, "P3058", LegacyProject.Tester());
            executer.ExecuteNonQuery(@"INSERT INTO tdb_component (id, name, project_id) VALUES (30581, 'Pump', 'P3058'), (30582, 'Fan', 'P3059');
                INSERT INTO tdb_component_log (component_id, username, field, old_value, new_value) VALUES (30581, 'own3058', 'name', 'Pmp', 'Pump'), (30582, 'other3058', 'name', 'Fn', 'Fan');", new ParamDictionary());

            var componentLog = LogViewWindowItem.BuildLogs(project, "ENUM_LOG_VIEW_TYPE_MIDAFEN")[0];
            var users = Functions.ToDotNetArray(LogViewWindowItem.ReadLogRecords(new __Array(new[] { componentLog }),
                new SearchViewWindowResult(0, project), null)).Cast<LogRecordSimple>().Select(r => r.User).ToList();

            Assert.Contains("own3058", users);
            Assert.DoesNotContain("other3058", users);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tdb_component_log WHERE component_id IN (30581, 30582); DELETE FROM tdb_component WHERE id IN (30581, 30582)", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
