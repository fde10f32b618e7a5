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
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Import;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;
using Integration.Concepts.Syntax;
using Integration.Ifc;
using Integration.Ifc.Room;
using Xunit;

namespace Galtenix.Tests.IntegrationIfc;

/// <summary>
/// The syncs with the IFC model: occurrences and rooms matched to model elements by
/// the configuration's key take the model's values and are saved to the database, each linked pair
/// one step of the progress.
/// </summary>
public sealed class IfcSyncTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private int articleId;
    private int roomId;
    private int levelId;

    public void Dispose()
    {
        executer.ExecuteNonQuery($"DELETE FROM occurrence WHERE article_id = {articleId}; DELETE FROM article WHERE article_id = {articleId}; DELETE FROM room WHERE id = {roomId} OR level = {levelId}; DELETE FROM room_function_structure WHERE id = {levelId}", null!);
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

    private sealed class ModelElement(string tag, string name) : IExternalOccurrence, IExternalRoom
    {
        public Dictionary<string, object?> Values { get; } = new() { ["Tag"] = tag, ["Name"] = name };
        public string Id => tag;
        public string Name => name;
        public string Number => tag;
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

    private static AttributeConfigurationElement Element(string column, string external, AttributeConfigurationElementDirection direction) =>
        Element<Occurrence>(column, external, direction);

    private static AttributeConfigurationElement Element<TItem>(string column, string external, AttributeConfigurationElementDirection direction)
        where TItem : DbParametricItem
    {
        var definition = DbItemMapperManager.GetInstance<TItem>().GetAttributeDefinition(column);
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

    [Fact]
    public void Rooms_linked_one_to_one_take_the_model_names_and_a_pair_of_another_state_stops_the_run()
    {
        levelId = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (no, name) VALUES ('IFCSYNC', 'Level 1') RETURNING id", null!);
        executer.ExecuteNonQuery($"INSERT INTO room (level, room_func_no, name) VALUES ({levelId}, 'IFCSYNC-R1', 'Old'), ({levelId}, 'IFCSYNC-R2', 'Old')", null!);
        var rooms = new DbItemBuilder<Domain.Room>(DbItemMapperManager.GetInstance<Domain.Room>(), executer)
            .Filter(f => f.Where(r => r.LevelId).IsEqualTo(levelId)).Get().OrderBy(r => r.RoomFunctionNumber).ToList();
        var configuration = new Configuration(
            Element<Domain.Room>("room_func_no", "Tag", AttributeConfigurationElementDirection.Key),
            Element<Domain.Room>("name", "Name", AttributeConfigurationElementDirection.ToGaltenix));
        var manager = new IfcSyncManagerFactory<IExternalRoom, Domain.Room>(new Failures(), null!, DbItemPersisterFactory.CreateLegacy(() => executer, DbItemMapperFactory.Instance))
            .Create(configuration, "IFC");
        var pairs = new ILinkedItem<IExternalRoom, Domain.Room>[]
        {
            new LinkedItemBase<IExternalRoom, Domain.Room> { GaltenixItem = rooms[0], ExternalElement = new ModelElement("IFCSYNC-R1", "Plant room") },
            new LinkedItemBase<IExternalRoom, Domain.Room> { GaltenixItem = rooms[1], State = LinkedItemStates.LinkedOneToMany },
        };
        var progress = new Progress();

        Assert.Throws<ArgumentException>(() => new SyncService(new SyncOptions { UpdateGaltenixFromIfc = true }, pairs, manager).Sync(progress));

        Assert.Equal(new[] { "Plant room", "Old" }, new DbItemBuilder<Domain.Room>(DbItemMapperManager.GetInstance<Domain.Room>(), executer)
            .Filter(f => f.Where(r => r.LevelId).IsEqualTo(levelId)).Get().OrderBy(r => r.RoomFunctionNumber).Select(r => r.Name));
        Assert.Equal((2, 2), (progress.Total, progress.Steps));
    }
}
