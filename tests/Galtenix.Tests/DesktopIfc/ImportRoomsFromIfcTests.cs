using System.Data.Common;
using Desktop.Ifc.Dialogs;
using Domain;
using Domain.Services;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.Preferences;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ElementData;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Import;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;
using Integration.Concepts.Syntax;
using Integration.Ifc;
using Integration.Ifc.Configuration;
using Xunit;

namespace Galtenix.Tests.DesktopIfc;

/// <summary>
/// The room import from IFC (ImportRoomsFromIfcViewModel): the model's spaces without a
/// database room are listed by storey, and the chosen storeys are written as levels with their rooms.
/// </summary>
public sealed class ImportRoomsFromIfcTests : IDisposable
{
    private const string ProjectId = "IFCIMPORT";
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public ImportRoomsFromIfcTests() => Cleanup();

    public void Dispose()
    {
        Cleanup();
        executer.Dispose();
    }

    private void Cleanup() => executer.ExecuteNonQuery(
        $"DELETE FROM room WHERE level IN (SELECT id FROM room_function_structure WHERE project_id = '{ProjectId}'); DELETE FROM room_function_structure WHERE project_id = '{ProjectId}'", null!);

    private sealed class Space(string number, string name, string levelName) : IExternalRoom
    {
        public Dictionary<string, object?> Values { get; } = new() { ["Tag"] = number, ["Name"] = name };
        public string Id => number;
        public string Name => name;
        public string Number => number;
        public string LevelName => levelName;
        public string Label => number;
        public bool IsKeyParamDefined => true;
        public bool IsEditable => true;
        public bool ElementHasParam(IExternalAttributeDefinition definition) => Values.ContainsKey(definition.StringId);
        public ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition) => new(Values[fromDefinition.StringId]);
        public ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition, IGetElementValueRequestType requestType) => GetElementValue(fromDefinition);
        public bool CommitChanges(bool skipMissingAttributes = false, bool skipReadOnlyAttributes = false) => true;
        public bool SetElementValue(ElementValue value, IExternalAttributeDefinition toDefinition, bool skipMissingParam = false, bool skipReadOnlyParam = false, Action<string>? onError = null) => false;
    }

    private sealed class Configuration(params IAttributeConfigurationElement[] elements) : IAttributeConfiguration
    {
        public int Id => 1;
        public string Name => "Rooms";
        public string Type => "ifc-room";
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

    private sealed class Failures : ISyncManagerFailureHandler
    {
        public bool ShouldCreateExternalAttribute(string externalApplicationName, string externalItemLabel, string attributeLabel) => false;
        public bool ShouldCancelIfDuplicateKeyValuesInGaltenix() => true;
        public bool ShouldCancelIfDuplicateExternalKeyValues(string externalApplicationName, string externalItemLabel) => true;
    }

    /// <summary>The IFC model's spaces, matched by the sync manager of the configuration.</summary>
    private sealed class Model(IAttributeConfiguration configuration, IfcSyncManager<IExternalRoom, Room> matcher, params IExternalRoom[] spaces)
        : IExternalDataSource, IExternalObjectHandler<Room, IExternalRoom>, Frontend.Integration.ExternalDataSources.IExternalDataSourceRegistry
    {
        public string Name => "IFC";
        public string ModelName => "model.ifc";
        public bool IsConnected => true;
        public event Action<IExternalDataSource>? ConnectionChanged { add { } remove { } }
        public IExternalObjectHandler<TItem, TExternalItem> GetObjectHandler<TItem, TExternalItem>() where TItem : DbParametricItem where TExternalItem : class, IExternalItem
            => (IExternalObjectHandler<TItem, TExternalItem>)(object)this;
        public IAttributeConfiguration AttributeConfiguration => configuration;
        public IExternalAttributeManager ExternalAttributeManager => null!;
        public IEnumerable<IExternalRoom> GetExternalItems() => spaces;
        public ISyncMatchResult<IExternalRoom, Room> GetMatchResult(IEnumerable<Room> items) => GetMatchResult(items, spaces);
        public ISyncMatchResult<IExternalRoom, Room> GetMatchResult(IEnumerable<Room> items, IEnumerable<IExternalRoom> externalItems) => matcher.Match(items, externalItems, false);
        public void OnDataSourceChanged() { }
        WeakEvent global::Integration.Concepts.ConnectionStatus.IExternalDataSourceRegistry.ConnectionChanged { get; set; } = null!;
        public IExternalDataSource GetCurrent() => this;
        public IEnumerable<IExternalDataSource> GetAvailableDataSources() => new[] { this };
    }

    private sealed class Connection(NpgsqlTestExecuter executer) : ISqlConnection
    {
        public bool Connected => true;
        public ISqlServerInfo ServerInfo => executer.GetServerInfo();
        public DbCommand CreateCommand() => executer.Connection.CreateCommand();
        public ISqlTransaction BeginTransaction() => executer.BeginTransaction();
        public IDisposable Lock() => this;
        public Task<IDisposable> LockAsync(CancellationToken cancellationToken = default) => Task.FromResult<IDisposable>(this);
        public bool Disconnect() => true;
        public bool ReConnect() => true;
        public void Dispose() { }
    }

    private sealed class Project : IProject
    {
        public string Id => ProjectId;
        public string DatabaseName => "test";
        public string ServerName => "localhost";
    }

    private sealed class Preferences : IDbPreferenceService
    {
        public object GetDatabasePreference(string key, object defaultValue) => defaultValue;
        public void SetDatabasePreferenceValue(string key, string value) { }
    }

    private sealed class ConfigurationManager(IAttributeConfiguration configuration) : IRoomIfcConfigurationManager
    {
        public void ReloadConfigurations() { }
        public IEnumerable<IAttributeConfiguration> GetAllConfigurations() => new[] { configuration };
        public IAttributeConfiguration GetConfiguration() => configuration;
        public void SetConfiguration(IAttributeConfiguration config) { }
    }

    private static AttributeConfigurationElement Element(string column, string external, AttributeConfigurationElementDirection direction)
    {
        var definition = DbItemMapperManager.GetInstance<Room>().GetAttributeDefinition(column);
        var element = new AttributeConfigurationElement { Direction = direction };
        element.SetGaltenixAttributeDefinition(definition, column, _ => Maybe<IImportAttribute>.Nothing, column);
        element.ExternalAttributeDefinition = new ExternalAttributeDefinitionCommon(external, $"{external}", $"Pset_Galtenix");
        return element;
    }

    [Fact]
    public void Spaces_without_a_room_are_listed_by_storey_and_the_chosen_storeys_are_written_as_levels_with_their_rooms()
    {
        var existingLevel = (int)executer.ExecuteScalar($"INSERT INTO room_function_structure (project_id, no, name) VALUES ('{ProjectId}', '1', 'Existing') RETURNING id", null!);
        executer.ExecuteNonQuery($"INSERT INTO room (level, room_func_no, name) VALUES ({existingLevel}, 'IFCIMP-1', 'Office')", null!);
        var configuration = new Configuration(
            Element("room_func_no", "Tag", AttributeConfigurationElementDirection.Key),
            Element("name", "Name", AttributeConfigurationElementDirection.ToGaltenix));
        var persisters = DbItemPersisterFactory.CreateLegacy(() => executer, DbItemMapperFactory.Instance);
        var syncManagers = new IfcSyncManagerFactory<IExternalRoom, Room>(new Failures(), null!, persisters);
        var model = new Model(configuration, syncManagers.Create(configuration, "IFC"),
            new Space("IFCIMP-1", "Office", "Ground floor"), new Space("IFCIMP-2", "Kitchen", "Ground floor"),
            new Space("IFCIMP-3", "Attic", "Roof"));
        var viewModel = new ImportRoomsFromIfcViewModel(new Project(), new Connection(executer), persisters.Get<Room>(), persisters.Get<RoomLevel>(),
            new Preferences(), new DbItemBuilder<Room>(DbItemMapperManager.GetInstance<Room>(), executer), model, syncManagers,
            new Lazy<IOpenIfcConfigurationDialog>(() => null!), new ConfigurationManager(configuration));

        viewModel.LoadRooms();
        Assert.Equal(new[] { "Ground floor: IFCIMP-2", "Roof: IFCIMP-3" },
            viewModel.Levels.Select(l => l.Name + ": " + string.Join(",", l.Rooms.Select(r => r.Number))).Order());
        viewModel.Levels.Single(l => l.Name == "Roof").IsSelected = false;

        Assert.True(viewModel.Import());

        Assert.Equal((1, 1), (viewModel.ImportedRoomsCount, viewModel.ImportedLevelsCount));
        var rows = executer.ExecuteQuery(
            $"SELECT l.name || ':' || r.room_func_no || ':' || r.name FROM room r JOIN room_function_structure l ON l.id = r.level WHERE l.project_id = '{ProjectId}' ORDER BY 1", null!);
        Assert.Equal(new[] { "Existing:IFCIMP-1:Office", "Ground floor:IFCIMP-2:Kitchen" }, rows.Select(r => (string)r[0]));
        Assert.Equal(new[] { "Roof" }, viewModel.Levels.Select(l => l.Name));
    }
}
