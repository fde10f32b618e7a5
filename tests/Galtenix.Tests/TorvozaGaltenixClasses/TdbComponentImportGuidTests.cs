using System.Linq;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// The TDB side of the IFC component import (003 ImportComponentServiceTdbImp, which nothing in the first commit
/// creates): a component made under a system keeps the GUIDs of the IFC instances it was imported from, a new import
/// replaces them, and the component is found again by a GUID it keeps (TdbComponent.GetComponentsFromGuids).
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TdbComponentImportGuidTests
{
    [Fact]
    public void A_component_keeps_the_guids_of_its_last_import_and_is_found_by_them()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            executer.ExecuteNonQuery(@"
                INSERT INTO tdb_system_classification (id, name, system_number) VALUES (30781, 'Fire', '3078');
                INSERT INTO tdb_system (id, project_id, name, classification_id) VALUES (30781, 'P3078', 'Alarm', 30781);
                INSERT INTO tdb_component_classification (classification, name) VALUES ('RY3078', 'Detector') ON CONFLICT DO NOTHING;",
                new ParamDictionary());
            var project = LegacyProject.Open(executer, "P3078", LegacyProject.Tester());
            var component = new TdbSystemLevelItemFactory().CreateChildComponent(new TdbSystem(30781, "Alarm", project), project,
                new TdbComponentClassificationRecord(0, project) { Classification = "RY3078" }, "Hall");
            string[] Found(params string[] guids) => TdbComponent.GetComponentsFromGuids(project, guids).Cast<TdbComponent>().Select(c => c.Name).ToArray();

            Assert.True(component.SaveAndUpdateGuids(new[] { "guid-a", "guid-b" }));
            Assert.True(component.SaveAndUpdateGuids(new[] { "guid-b", "guid-c" }));

            Assert.Empty(Found("guid-a"));
            Assert.Equal(new[] { "Hall" }, Found("guid-c", "guid-x"));
        }
        finally
        {
            executer.ExecuteNonQuery(@"DELETE FROM tdb_component_import_instances WHERE component IN (SELECT id FROM tdb_component WHERE system = 30781);
                DELETE FROM tdb_system WHERE id = 30781; DELETE FROM tdb_system_classification WHERE id = 30781", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
