using Domain;
using Frontend.Infrastructure.Preferences;
using Frontend.Integration.AttributeConfiguration;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Preferences;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Torvoza.Galtenix.ORM;
using Xunit;

namespace Galtenix.Tests.FrontendIntegration;

/// <summary>
/// The settings dialog's data for one kind of item: the configuration in use is chosen among
/// the unlimited ones, one per set of categories, and the choices are stored and read back, also
/// by the sync as the user's default for an item of those categories.
/// </summary>
public class AttributeConfigurationSelectionTests
{
    private sealed class Cache(params DbParametricItem[] stored) : IItemCache
    {
        public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => stored.OfType<T>();
        public void Preload<T>() where T : DbParametricItem, new() { }
        public bool ClearCache<T>() where T : DbParametricItem, new() => true;
    }

    private sealed class Preferences : IDbPreferenceService, IUserPreferenceService
    {
        public Dictionary<string, object> Values { get; } = new();
        public object GetDatabasePreference(string key, object defaultValue) => GetPreference(key, defaultValue);
        public void SetDatabasePreferenceValue(string key, string value) => Values[key] = value;
        public object GetPreference(string key, object defaultValue) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public void SetUserPreferenceValue(string key, object value) => Values[key] = value;
        public void SetUserProjectPreferenceValue(string key, object value) => Values[key] = value;
    }

    private sealed class User : IUserPermission
    {
        public bool IsAdmin => false;
        public bool IsAddonAdmin => true;
        public PermissionLevel RoomRights => PermissionLevel.None;
        public PermissionLevel EquipmentRights => PermissionLevel.None;
        public PermissionLevel SystemRights => PermissionLevel.None;
        public PermissionLevel TenderRights => PermissionLevel.None;
        public PermissionLevel ConsignationRights => PermissionLevel.None;
        public PermissionLevel TdbRights => PermissionLevel.None;
        public PermissionLevel ModelStoreRights => PermissionLevel.None;
        public bool IsRDSFlagRestricted => false;
        public IList<string> RdsFlags => new List<string>();
        public IList<string> ArticleSpecificationFlags => new List<string>();
        public bool Has(Permission permission) => false;
    }

    private sealed class Model : IExternalSystemAttributeManager
    {
        public bool SupportsAttributeCreation => false;

        public IEnumerable<IExternalAttributeDefinition> GetAllExternalAttributeDefinitions() => new[]
        {
            new ExternalAttributeDefinitionCommon("Tag", $"Tag", $"IfcSystem"),
            new ExternalAttributeDefinitionCommon("Name", $"Name", $"IfcRoot"),
        };

        public void HandleNotFoundExternalAttribute(IAttributeConfigurationElement element)
        {
        }
    }

    private sealed class Builder(IConfigurationAttributeDefinitionManager manager, IDbPreferenceService preferences, IItemCache cache)
        : AttributeConfigurationBuilder(manager, new User(), new LastUsedAttributeDatabaseStorageHelper("system-configuration-id", preferences), cache),
          ISystemAttributeConfigurationBuilder
    {
        protected override string Type => "ifc-system";

        protected override IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(IExternalAttributeManager manager) =>
            new BuiltIn(GaltenixAttributeManager, manager);
    }

    private sealed class BuiltIn : DefaultAttributeConfiguration
    {
        public BuiltIn(IConfigurationAttributeDefinitionManager manager, IExternalAttributeManager model)
            : base(manager, "ifc-system", null, BuiltInConfigurationId.BimplusRoom)
        {
            AddElement("no", "Tag", AttributeConfigurationElementDirection.Key);
            BuildAndValidateElements(model);
        }
    }

    private sealed class Manager : ISystemConfigurationManager
    {
        public IAttributeConfiguration Current { get; private set; }
        public IEnumerable<IAttributeConfiguration> GetAllConfigurations() => throw new NotSupportedException();
        public IAttributeConfiguration GetConfiguration() => Current;
        public void SetConfiguration(IAttributeConfiguration config) => Current = config;
        public void InvalidateCachedAttributeConfigurations() { }
    }

    private sealed class Item(params string[] path) : IHaveCategory
    {
        public IReadOnlyList<string> CategoryPath { get; } = path;
    }

    private static AttributeConfiguration Stored(int id, string name, bool isDefault = false, params string[] applicableTo) =>
        new() { Id = id, Name = name, Type = "ifc-system", IsDefault = isDefault, AvailableToUsers = true, DbApplicableTo = applicableTo };

    private static AttributeConfigurationElement Element(int configuration, string galtenix, string external, AttributeConfigurationElementDirection direction) =>
        new() { Configuration = configuration, GaltenixAttributeId = galtenix, ExternalAttributeId = external, Direction = direction };

    [Fact]
    public void The_chosen_configurations_are_stored_read_back_and_give_the_sync_the_users_choice_per_category()
    {
        var cache = new Cache(
            Stored(1, "Tags"),
            Stored(2, "Names", isDefault: true),
            Stored(3, "Heating A", false, "IfcSystem#Heating"),
            Stored(4, "Heating B", false, "IfcSystem#Heating"),
            Element(1, "no", "Tag", AttributeConfigurationElementDirection.Key),
            Element(2, "id", "Name", AttributeConfigurationElementDirection.Key),
            Element(3, "id", "Name", AttributeConfigurationElementDirection.ToExternalApplication),
            Element(4, "no", "Tag", AttributeConfigurationElementDirection.ToGaltenix));
        var preferences = new Preferences();
        var definitions = new SystemConfigurationAttributeDefinitionManager(ItemPropertyMapperFactory.CreateNew().Get<Domain.System>());
        var persister = new CategorySelectionRegistryPersister(preferences, new CategoryConfigurationGroupFactory());
        var manager = new Manager();
        var viewModel = new SystemAttributeConfigurationSelectionViewModel(manager, new Model(), definitions,
            new Builder(definitions, preferences, cache), new AttributeConfigurationGrouper(new CategoryConfigurationGroupFactory()), persister);

        var data = viewModel.InitializeAttributeConfigurations();

        // Nothing stored yet: the default one among the unlimited configurations (the built-in
        // one is listed, but not offered while a stored one is the default), the first of each
        // set of categories.
        Assert.Equal(new[] { (-1, false), (1, true), (2, true) }, data.AvailableConfigurations.Select(o => (o.Configuration.Id, o.IsSelectable)));
        Assert.Equal("Names", data.SelectedConfiguration.Configuration.Name);
        var heating = Assert.Single(data.SubAttributeConfigurations);
        Assert.Equal("IfcSystem#Heating", heating.Label);
        Assert.Equal(new[] { "Heating A", "Heating B" }, heating.Options.Select(o => o.Configuration.Name));
        Assert.Equal("Heating A", heating.CurrentSelectionOption.Configuration.Name);

        data.SelectedConfiguration = data.AvailableConfigurations[1];
        heating.CurrentSelectionOption = heating.Options[1];
        data.SaveLastUsed();
        viewModel.SetConfiguration(data.SelectedConfiguration.Configuration);
        Assert.Equal("Tags", manager.Current.Name);

        var reopened = viewModel.InitializeAttributeConfigurations();
        Assert.Equal("Tags", reopened.SelectedConfiguration.Configuration.Name);
        Assert.Equal("Heating B", Assert.Single(reopened.SubAttributeConfigurations).CurrentSelectionOption.Configuration.Name);

        // The sync takes the choice for an item of the categories, and none for another item.
        var limited = reopened.SubAttributeConfigurations[0].Options.Select(o => o.Configuration).ToList();
        ICategoryUserPreferenceProvider userDefaults = persister;
        Assert.Equal("Heating B", userDefaults.GetClosestMatchingUserDefault(new Item("IfcSystem", "Heating"), limited).Single().Name);
        Assert.Empty(userDefaults.GetClosestMatchingUserDefault(new Item("IfcSystem", "Cooling"), limited));

        persister.DeleteSelectionEntriesFromRegistry(reopened.SubAttributeConfigurations[0].CategoryConfigurationGroup);
        Assert.Empty(userDefaults.GetClosestMatchingUserDefault(new Item("IfcSystem", "Heating"), limited));
    }
}
