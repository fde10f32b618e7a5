using Domain;
using Domain.Services;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ElementData;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.Import;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;
using Integration.Concepts.Syntax;
using Integration.Ifc;
using Xunit;

namespace Galtenix.Tests.IntegrationIfc;

/// <summary>
/// The occurrence sync with the IFC model (J081): occurrences matched to model elements by the
/// configuration's key take the model's values, are saved to the database, and each linked pair is
/// one step of the progress.
/// </summary>
public sealed class IfcOccurrenceSyncerTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private int articleId;
    private int roomId;

    public void Dispose()
    {
        executer.ExecuteNonQuery($"DELETE FROM occurrence WHERE article_id = {articleId}; DELETE FROM article WHERE article_id = {articleId}; DELETE FROM room WHERE id = {roomId}", null!);
        executer.Dispose();
    }

    private sealed class Failures : ISyncManagerFailureHandler
    {
        public bool ShouldCreateExternalAttribute(string externalApplicationName, string externalItemLabel, string attributeLabel) => false;
        public bool ShouldCancelIfDuplicateKeyValuesInGaltenix() => true;
        public bool ShouldCancelIfDuplicateExternalKeyValues(string externalApplicationName, string externalItemLabel) => true;
    }

    private sealed class Progress : IProgressNotifier
    {
        public int Total { get; private set; }
        public int Steps { get; private set; }
        public void StartProgress(int numberOfSteps) => Total = numberOfSteps;
        public void Step() => Steps++;
    }

    private sealed class ModelElement(string tag, string name) : IExternalOccurrence
    {
        public Dictionary<string, object?> Values { get; } = new() { ["Tag"] = tag, ["Name"] = name };
        public string Id => tag;
        public string Label => tag;
        public bool IsKeyParamDefined => true;
        public bool IsEditable => true;
        public bool ElementHasParam(IExternalAttributeDefinition definition) => Values.ContainsKey(definition.StringId);
        public ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition) => new(Values[fromDefinition.StringId]);
        public ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition, IGetElementValueRequestType requestType) => GetElementValue(fromDefinition);
        public bool CommitChanges(bool skipMissingAttributes = false, bool skipReadOnlyAttributes = false) => true;

        public bool SetElementValue(ElementValue value, IExternalAttributeDefinition toDefinition, bool skipMissingParam = false, bool skipReadOnlyParam = false, Action<string>? onError = null)
        {
            Values[toDefinition.StringId] = value.Value;
            return true;
        }
    }

    private sealed class Configuration(params IAttributeConfigurationElement[] elements) : IAttributeConfiguration
    {
        public int Id => 1;
        public string Name => "Occurrences";
        public string Type => "ifc-occurrence";
        public bool IsDefault => true;
        public bool IsReadOnly => false;
        public bool IsValid => true;
        public string ValidateErrorMessages => string.Empty;
        public IEnumerable<IAttributeConfigurationElement> Elements => elements;
        public IAttributeConfigurationElement KeyAttributeDefinition => elements.First(e => e.Direction == AttributeConfigurationElementDirection.Key);
        public IAttributeDefinition GaltenixAttributeKeyDefinition => KeyAttributeDefinition.GaltenixAttributeDefinition;
        public IExternalAttributeDefinition ExternalAttributeKeyDefinition => KeyAttributeDefinition.ExternalAttributeDefinition;
        public IEnumerable<IAttributeDefinition> AllGaltenixDbAttributes => elements.Select(e => e.GaltenixAttributeDefinition);
        public bool HasApplicableToLimitation => false;
        public IIdentifierCollection ApplicableTo => new IdentifierCollection(Array.Empty<IIdentifier>());
        public ConfigMatchType IsMatch(IHaveCategory externalItem) => ConfigMatchType.NoMatch;
    }

    private static AttributeConfigurationElement Element(string column, string external, AttributeConfigurationElementDirection direction)
    {
        var definition = DbItemMapperManager.GetInstance<Occurrence>().GetAttributeDefinition(column);
        var element = new AttributeConfigurationElement { Direction = direction };
        element.SetGaltenixAttributeDefinition(definition, column, _ => Maybe<IImportAttribute>.Nothing, column);
        element.ExternalAttributeDefinition = new ExternalAttributeDefinitionCommon(external, $"{external}", $"Pset_Galtenix");
        return element;
    }

    private List<Occurrence> Occurrences() =>
        new DbItemBuilder<Occurrence>(DbItemMapperManager.GetInstance<Occurrence>(), executer)
            .Filter(f => f.Where(o => o.ClassificationNumber).In(new[] { "IFCSYNC-1", "IFCSYNC-2", "IFCSYNC-3" })).Get().OrderBy(o => o.ClassificationNumber).ToList();

    [Fact]
    public void Occurrences_matched_to_one_or_several_model_elements_take_their_values_and_are_saved_while_unmatched_ones_stay()
    {
        articleId = (int)executer.ExecuteScalar("INSERT INTO article (no, name) VALUES ('IFCSYNC', 'Sprinkler') RETURNING article_id", null!);
        roomId = (int)executer.ExecuteScalar("INSERT INTO room (room_func_no, name) VALUES ('IFCSYNC', 'Plant room') RETURNING id", null!);
        executer.ExecuteNonQuery($"INSERT INTO occurrence (occurrence_no, article_id, room_id, quantity) SELECT n, {articleId}, {roomId}, 1 FROM unnest(ARRAY['IFCSYNC-1', 'IFCSYNC-2', 'IFCSYNC-3']) n", null!);
        var configuration = new Configuration(
            Element("occurrence_no", "Tag", AttributeConfigurationElementDirection.Key),
            Element("quantity", "Name", AttributeConfigurationElementDirection.ToGaltenix));
        var persisters = DbItemPersisterFactory.CreateLegacy(() => executer, DbItemMapperFactory.Instance);
        var factory = new IfcSyncManagerFactory<IExternalOccurrence, Occurrence>(new Failures(), null!, persisters);
        var matches = factory.Create(configuration, "IFC").Match(Occurrences(), new IExternalOccurrence[]
        {
            new ModelElement("IFCSYNC-1", "3"),
            new ModelElement("IFCSYNC-2", "5"), new ModelElement("IFCSYNC-2", "5"),
        }, oneToMany: true);
        var progress = new Progress();

        new IfcOccurrenceSyncer(factory).Sync(
            new MatchSettings { AttributeConfiguration = configuration, ExternalDataSourceName = "IFC", MatchResult = matches },
            progress, shouldUpdateGaltenixItem: true);

        Assert.Equal(new[] { 3m, 5m, 1m }, Occurrences().Select(o => o.Quantity));
        Assert.Equal((2, 2), (progress.Total, progress.Steps));
    }
}
