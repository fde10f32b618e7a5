using Frontend.Integration.AttributeConfiguration;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syntax;
using Xunit;

namespace Galtenix.Tests.FrontendIntegration;

/// <summary>
/// The configuration an element is synced with: the base configuration, merged with the one
/// configuration limited to the element's category that the user chose, else the default one.
/// </summary>
public class CategoryConfigurationTests
{
    private sealed class Element(params string[] path) : IHaveCategory
    {
        public IReadOnlyList<string> CategoryPath { get; } = path;
    }

    private sealed class Provider(AttributeConfiguration baseConfiguration, ICategoryUserPreferenceProvider preferences)
        : CategoryAttributeConfigurationProvider(preferences, new CategoryConfigurationGroupFactory())
    {
        protected override IAttributeConfigurationExtended GetBaseAttributeConfiguration() => baseConfiguration;
    }

    private sealed class Preferences(IAttributeConfigurationPersisted choice) : ICategoryUserPreferenceProvider
    {
        public Maybe<IAttributeConfigurationPersisted> GetClosestMatchingUserDefault(IHaveCategory item, IEnumerable<IAttributeConfigurationPersisted> attributeConfigurations) =>
            choice != null && attributeConfigurations.Contains(choice) ? Maybe.AThing(choice) : Maybe<IAttributeConfigurationPersisted>.Nothing;
    }

    /// <summary>Records what it is asked to merge; the merged configuration is the last one given.</summary>
    private sealed class Builder : IAttributeConfigurationBuilderRead
    {
        public List<IAttributeConfigurationExtended> Merged { get; } = new();

        public List<IAttributeConfigurationPersisted> AllConfigurations(IExternalAttributeManager externalAttributeManager) => throw new NotSupportedException();

        public IEnumerable<IAttributeConfigurationExtended> GetLastUsedOrDefaultBaseConfigurations(IEnumerable<IAttributeConfigurationPersisted> configurations) => throw new NotSupportedException();

        public IAttributeConfigurationExtended MergeConfigs(IEnumerable<IAttributeConfigurationExtended> configs, IExternalAttributeManager externalAttributeManager = null)
        {
            Merged.AddRange(configs);
            return Merged.Last();
        }
    }

    private static AttributeConfiguration Configuration(string name, bool isDefault, params string[] applicableTo) =>
        new() { Name = name, IsDefault = isDefault, DbApplicableTo = applicableTo };

    [Fact]
    public void The_default_of_the_elements_category_is_merged_over_the_base_unless_the_user_chose_another()
    {
        var baseConfiguration = Configuration("Base", true);
        var doors = Configuration("Doors", true, "IfcDoor");
        var doorsByType = Configuration("Door type", false, "IfcDoor#Fire");
        var walls = Configuration("Walls", true, "IfcWall");
        var all = new List<IAttributeConfigurationPersisted> { baseConfiguration, doors, doorsByType, walls };

        var builder = new Builder();
        var chosen = new Provider(baseConfiguration, new Preferences(null)).GetAttributeConfigurationForSyncing(new Element("IfcDoor", "Fire"), all, builder);
        Assert.Same(doors, chosen);
        Assert.Equal(new IAttributeConfigurationExtended[] { baseConfiguration, doors }, builder.Merged);

        builder = new Builder();
        chosen = new Provider(baseConfiguration, new Preferences(doorsByType)).GetAttributeConfigurationForSyncing(new Element("IfcDoor", "Fire"), all, builder);
        Assert.Same(doorsByType, chosen);

        // An element of no configured category is synced with the base alone, unmerged.
        builder = new Builder();
        chosen = new Provider(baseConfiguration, new Preferences(null)).GetAttributeConfigurationForSyncing(new Element("IfcSlab"), all, builder);
        Assert.Same(baseConfiguration, chosen);
        Assert.Empty(builder.Merged);
    }
}
