using Domain;
using Galtenix.Tests.IntegrationIfc;
using Galtenix.Tests.Support;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.IFCImport.Systems.ClassificationSuggestions;
using Integration.IFCImport.Systems.Model;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.IntegrationIFCImportSystems;

/// <summary>
/// The classification suggestions of the systems import: a component's TFM codes from
/// its IFC type, resolved against the project's component classification, and the system codes
/// its components' codes suggest.
/// </summary>
[Collection(nameof(IfcEngineDataSourceTests))]
public class ClassificationSuggestionTests
{
    private sealed class Classification : IClassificationEntryCacheManager
    {
        private readonly Dictionary<string, ClassificationEntry> entries = new()
        {
            { "RY", new ClassificationEntry { Id = 1, Code = "RY", Name = "Smoke detector" } },
            { "XS", new ClassificationEntry { Id = 2, Code = "XS", Name = "Manual call point" } },
        };

        public ClassificationType ClassificationType { get; } = new();

        public ClassificationEntry GetClassificationEntryByCode(string code) => entries.GetValueOrDefault(code);

        public IEnumerable<Article> GetArticlesForClassification(string code, ClassificationEntryFilters.IncludeIndirectMatches includeIndirectMatches) => [];
    }

    [Fact]
    public void An_alarm_type_is_classified_by_its_name_and_codes_the_project_lacks_are_reported()
    {
        using (var connection = TestDatabase.Open())
        using (var command = new NpgsqlCommand("""
            TRUNCATE ifc_instance, ifc_aggregate;
            INSERT INTO ifc_ifcalarmtype (instanceid, type, globalid, name, predefinedtype) VALUES
              (1, 'IfcAlarmType', 'smoke', 'Røykdetektor optisk', 'NOTDEFINED'),
              (2, 'IfcAlarmType', 'manual', 'Manuell melder', 'NOTDEFINED'),
              (3, 'IfcAlarmType', 'siren', 'Sirene', 'NOTDEFINED');
            """, connection))
        {
            command.ExecuteNonQuery();
        }

        var types = new IfcObjectStore(TestDatabase.ConnectionString).GetAll<IfcAlarmType>().ToDictionary(t => (string)t.GlobalId);
        var logger = new SystemAndComponentBuilder(null, null, null, null, null, null, null, null, null, null);
        var service = new ComponentClassificationSuggestionServiceTfm();

        string[] Codes(string guid) => service.GetClassificationSuggestion(types[guid], null, null, logger)
            .GetClassificationRecords(new Classification(), logger).Select(c => c.Classification).ToArray();

        Assert.Equal(new[] { "RY" }, Codes("smoke"));
        Assert.Equal(new[] { "XS" }, Codes("manual"));
        Assert.Equal(new[] { "RY", "XS" }, Codes("siren"));
        Assert.Equal(3, logger.ClassificationWarnings.Split(Environment.NewLine).Length);
        Assert.Contains("'RZ'", logger.ClassificationWarnings);
    }

    [Fact]
    public void A_system_code_is_the_building_part_of_an_NS_3451_component_code()
    {
        var suggestions = new SystemClassificationsFromComponentClassificationsServiceTfm()
            .GetSuggestionsFor(new[] { "4421", "442", "4423", "RY", "36", null, " 3601" });

        Assert.Equal(new[] { "442", "360" }, suggestions);
    }
}
