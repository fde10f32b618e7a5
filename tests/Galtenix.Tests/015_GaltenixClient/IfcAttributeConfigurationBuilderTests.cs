using Domain;
using Frontend.Infrastructure.Preferences;
using Galtenix.Client.Bim;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Torvoza.Galtenix.ORM;
using Xunit;

namespace Galtenix.Tests.GaltenixClient;

/// <summary>
/// The IFC system mapping: with nothing stored, the builder offers the configuration built in
/// code, keyed on the system number against the IFC Name, and remembers the last used one under
/// the "ifc-" system configuration key.
/// </summary>
public class IfcAttributeConfigurationBuilderTests
{
    private sealed class Cache : IItemCache
    {
        public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => Enumerable.Empty<T>();
        public void Preload<T>() where T : DbParametricItem, new() { }
        public bool ClearCache<T>() where T : DbParametricItem, new() => true;
    }

    private sealed class Preferences : IUserPreferenceService
    {
        public Dictionary<string, object> Values { get; } = new();
        public object GetPreference(string key, object defaultValue) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public void SetUserPreferenceValue(string key, object value) => Values[key] = value;
        public void SetUserProjectPreferenceValue(string key, object value) => Values[key] = value;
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
            new ExternalAttributeDefinitionCommon("Name", $"Name", $"IfcRoot"),
            new ExternalAttributeDefinitionCommon("LongName", $"LongName", $"IfcSystem"),
        };

        public void HandleNotFoundExternalAttribute(IAttributeConfigurationElement element)
        {
        }
    }

    [Fact]
    public void With_nothing_stored_the_built_in_system_mapping_is_the_valid_one_and_is_remembered()
    {
        var factory = ItemPropertyMapperFactory.CreateNew();
        var preferences = new Preferences();
        var builder = new SystemAttributeConfigurationBuilder(
            new SystemConfigurationAttributeDefinitionManager(factory.Get<Domain.System>()), new User(), preferences, new Cache(), factory);

        var valid = builder.AllValidConfigurations(new Model());

        var config = Assert.IsType<DefaultSystemAttributeConfiguration>(Assert.Single(valid));
        Assert.True(config.IsValid, config.ValidateErrorMessages);
        Assert.Equal("ifc-system", config.Type);
        Assert.Equal("Name", config.KeyAttributeDefinition.ExternalAttributeDefinition.StringId);
        Assert.DoesNotContain(config.NotLinkedModelElements, a => a.StringId == "LongName");

        Assert.True(builder.SetLastUsedConfiguration(config));
        Assert.Equal(config.Name, preferences.Values["ifc-system-configuration"]);
    }
}
