using Domain;
using Frontend.Integration.AttributeConfiguration;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Preferences;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Torvoza.Galtenix.ORM;
using Xunit;
using AttributeConfiguration = Integration.Concepts.Configurations.AttributeConfiguration;

namespace Galtenix.Tests.FrontendIntegration;

/// <summary>
/// What the attribute configuration editor and the settings dialog store, through the persisters
/// the program binds, in the configuration tables: a new configuration with a key link, a copy
/// of it, and the settings dialog's new configuration for a set of categories; the kind's builder
/// reads them back.
/// </summary>
public sealed class AttributeConfigurationEditTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public AttributeConfigurationEditTests() => executer.BeginTransaction();

    public void Dispose() => executer.Dispose();

    private sealed class Persisters(ISqlExecuter executer) : IDbItemPersisterFactory
    {
        public IDbItemPersister<TItem> Get<TItem>() where TItem : DbParametricItem, new() =>
            new DbItemPersisterBase<TItem>(DbItemMapperManager.GetInstance<TItem>(), executer);
    }

    private sealed class Cache(ISqlExecuter executer) : IItemCache
    {
        private readonly Dictionary<Type, object> items = new();

        public IEnumerable<T> Items<T>() where T : DbParametricItem, new()
        {
            if (!items.TryGetValue(typeof(T), out var cached))
                items[typeof(T)] = cached = new DbItemBuilder<T>(DbItemMapperManager.GetInstance<T>(), executer).Get().ToList();
            return (IEnumerable<T>)cached;
        }

        public void Preload<T>() where T : DbParametricItem, new() => Items<T>();

        public bool ClearCache<T>() where T : DbParametricItem, new() => items.Remove(typeof(T));
    }

    private sealed class Preferences : IDbPreferenceService
    {
        public object GetDatabasePreference(string key, object defaultValue) => defaultValue;
        public void SetDatabasePreferenceValue(string key, string value) { }
    }

    private sealed class Admin : IUserPermission
    {
        public bool IsAdmin => true;
        public bool IsAddonAdmin => true;
        public PermissionLevel RoomRights => PermissionLevel.Write;
        public PermissionLevel EquipmentRights => PermissionLevel.Write;
        public PermissionLevel SystemRights => PermissionLevel.Write;
        public PermissionLevel TenderRights => PermissionLevel.Write;
        public PermissionLevel ConsignationRights => PermissionLevel.Write;
        public PermissionLevel TdbRights => PermissionLevel.Write;
        public PermissionLevel ModelStoreRights => PermissionLevel.Write;
        public bool IsRDSFlagRestricted => false;
        public IList<string> RdsFlags => new List<string>();
        public IList<string> ArticleSpecificationFlags => new List<string>();
        public bool Has(Permission permission) => true;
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

    private sealed class Builder(IConfigurationAttributeDefinitionManager manager, IItemCache cache)
        : AttributeConfigurationBuilder(manager, new Admin(), new LastUsedAttributeDatabaseStorageHelper("system-configuration-id", new Preferences()), cache),
          ISystemAttributeConfigurationBuilder
    {
        protected override string Type => "ifc-system";

        protected override IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(IExternalAttributeManager manager) => new Empty();

        private sealed class Empty : DefaultAttributeConfiguration
        {
            public Empty() : base(null, "ifc-system", null, BuiltInConfigurationId.BimplusRoom)
            {
            }
        }
    }

    [Fact]
    public void Configurations_made_and_linked_in_the_editor_and_for_categories_are_stored_and_read_back()
    {
        var persisters = new Persisters(executer);
        var cache = new Cache(executer);
        var definitions = new SystemConfigurationAttributeDefinitionManager(ItemPropertyMapperFactory.CreateNew().Get<Domain.System>());
        var builder = new Builder(definitions, cache);
        var persister = new AttributeConfigurationPersister(persisters, cache);
        var elementPersister = new AttributeConfigurationElementPersister(persisters);
        var model = new Model();

        // A new configuration, linked: the number is the key, read from the model's tag.
        var tags = builder.NewAttributeConfiguration();
        tags.Name = "Tags";
        tags.GaltenixConfigAttributeManager = definitions;
        Assert.True(persister.Save(tags));
        var key = tags.CreateNewElement(definitions.GetAttributeDescriptorForId("no").Attribute);
        key.ExternalAttributeDefinition = model.GetAllExternalAttributeDefinitions().First(a => a.StringId == "Tag");
        key.Direction = AttributeConfigurationElementDirection.Key;
        Assert.True(elementPersister.Save(key));

        // A new one copied from it.
        var copy = builder.NewAttributeConfiguration();
        copy.Name = "Tags (copy)";
        Assert.True(persister.Save(copy));
        copy.CopyElementsFrom(tags.Elements.ToList(), elementPersister);

        // The settings dialog's configuration for heating systems.
        new AttributeConfigurationFactory().CreateSaveAttributeConfiguration(
            new[] { new StringIdentifier(new[] { "IfcSystem", "Heating" }) }, builder, definitions, persister);

        var read = builder.AllConfigurations(model).OfType<AttributeConfiguration>().Where(c => c.Id > 0).OrderBy(c => c.Id).ToList();
        Assert.Equal(new[] { "Tags", "Tags (copy)", "IfcSystem#Heating" }, read.Select(c => c.Name));
        foreach (var linked in read.Take(2))
        {
            Assert.True(linked.IsValid, linked.ValidateErrorMessages);
            Assert.Equal(("no", "Tag"), (linked.KeyAttributeDefinition.GaltenixAttributeId, linked.ExternalAttributeKeyDefinition.StringId));
        }
        var heating = read[2];
        Assert.True(heating.HasApplicableToLimitation);
        Assert.Equal("IfcSystem#Heating", Assert.Single(heating.ApplicableTo).Key);
        Assert.Empty(heating.Elements);

        // Deleting a configuration removes its links with it.
        Assert.True(persister.Delete(read[1]));
        Assert.Equal(new[] { "Tags", "IfcSystem#Heating" },
            builder.AllConfigurations(model).Where(c => c.Id > 0).Select(c => c.Name));
        cache.ClearCache<AttributeConfigurationElement>();
        Assert.DoesNotContain(cache.Items<AttributeConfigurationElement>(), e => e.Configuration == read[1].Id);
    }
}
