using Domain;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Preferences;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Torvoza.Galtenix.ORM;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

/// <summary>
/// Choosing an attribute mapping: the builder offers the configuration built in code first, then
/// the stored ones of its type, keeps the valid ones the user may use and remembers the last
/// used one in a database preference.
/// </summary>
public class AttributeConfigurationBuilderTests
{
    private sealed class Cache(params DbParametricItem[] stored) : IItemCache
    {
        public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => stored.OfType<T>();
        public void Preload<T>() where T : DbParametricItem, new() { }
        public bool ClearCache<T>() where T : DbParametricItem, new() => true;
    }

    private sealed class Preferences : IDbPreferenceService
    {
        public Dictionary<string, object> Values { get; } = new();
        public object GetDatabasePreference(string key, object defaultValue) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public void SetDatabasePreferenceValue(string key, string value) => Values[key] = value;
    }

    private sealed class User : IUserPermission
    {
        public bool IsAdmin => false;
        public bool IsAddonAdmin => false;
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

    private sealed class Model : IExternalAttributeManager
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

    private sealed class BuiltIn : DefaultAttributeConfiguration
    {
        public BuiltIn(IConfigurationAttributeDefinitionManager manager, IItemCache cache, IExternalAttributeManager model)
            : base(manager, "ifc-system", cache, BuiltInConfigurationId.BimplusRoom)
        {
            AddElement("no", "Tag", AttributeConfigurationElementDirection.Key);
            BuildAndValidateElements(model);
        }
    }

    private sealed class Builder(IConfigurationAttributeDefinitionManager manager, IDbPreferenceService preferences, IItemCache cache)
        : AttributeConfigurationBuilder(manager, new User(), new LastUsedAttributeDatabaseStorageHelper("system-configuration-id", preferences), cache)
    {
        private readonly IItemCache cache = cache;

        protected override string Type => "ifc-system";

        protected override IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(IExternalAttributeManager manager) =>
            new BuiltIn(GaltenixAttributeManager, cache, manager);
    }

    private static AttributeConfiguration Stored(int id, string name, string type, bool availableToUsers = true) =>
        new() { Id = id, Name = name, Type = type, AvailableToUsers = availableToUsers };

    private static AttributeConfigurationElement Element(int configuration, string galtenix, string external, AttributeConfigurationElementDirection direction) =>
        new() { Configuration = configuration, GaltenixAttributeId = galtenix, ExternalAttributeId = external, Direction = direction };

    [Fact]
    public void The_built_in_mapping_comes_first_and_stands_in_until_a_stored_one_is_the_default_and_the_last_used_is_remembered()
    {
        var cache = new Cache(
            Stored(1, "Tags", "ifc-system"),
            Stored(2, "Hidden", "ifc-system", availableToUsers: false),
            Stored(3, "No key", "ifc-system"),
            Stored(4, "Articles", "ifc-article"),
            Element(1, "no", "Tag", AttributeConfigurationElementDirection.Key),
            Element(1, "id", "Name", AttributeConfigurationElementDirection.ToExternalApplication),
            Element(2, "no", "Tag", AttributeConfigurationElementDirection.Key),
            Element(3, "id", "Name", AttributeConfigurationElementDirection.ToExternalApplication));
        var preferences = new Preferences();
        var manager = new SystemConfigurationAttributeDefinitionManager(ItemPropertyMapperFactory.CreateNew().Get<Domain.System>());
        IAttributeConfigurationBuilderWrite builder = new Builder(manager, preferences, cache);
        var model = new Model();

        var all = builder.AllConfigurations(model);

        Assert.Equal(new[] { -1, 1, 2, 3 }, all.Select(c => c.Id));
        Assert.IsAssignableFrom<DefaultAttributeConfiguration>(all[0]);
        Assert.True(all.All(c => c.IsReadOnly));
        Assert.Equal("Tag", all[1].KeyAttributeDefinition.ExternalAttributeDefinition.StringId);
        Assert.False(all[3].IsValid);

        // The hidden one is left out for a user who is no add-on admin, the one without a key is
        // invalid, and with no stored default the built-in one is added.
        Assert.True(builder.TryGetAllValidConfigurations(model, out var valid, all));
        Assert.Equal(new[] { 1, -1 }, valid.Select(c => c.Id));
        all[1].IsDefault = true;
        Assert.True(builder.TryGetAllValidConfigurations(model, out valid, all));
        Assert.Equal(new[] { 1 }, valid.Select(c => c.Id));

        // Nothing remembered: the defaults; then the last used one, by its id.
        Assert.Equal(new[] { 1 }, builder.GetLastUsedOrDefaultBaseConfigurations(all).Select(c => c.Id));
        Assert.True(builder.SetLastUsedConfiguration(all[0]));
        Assert.Equal("-1", preferences.Values["system-configuration-id"]);
        Assert.Equal(new[] { -1 }, builder.GetLastUsedOrDefaultBaseConfigurations(all).Select(c => c.Id));

        var merged = builder.MergeConfigs(new IAttributeConfigurationExtended[] { all[1], all[0] });
        Assert.Equal($"Tags + {all[0].Name}", merged.Name);
        Assert.Equal(new[] { "Tag", "Name", "Tag" }, merged.Elements.Select(e => e.ExternalAttributeId));
    }
}
