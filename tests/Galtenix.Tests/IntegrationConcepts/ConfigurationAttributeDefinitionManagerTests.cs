using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Torvoza.Galtenix.ORM;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

/// <summary>
/// A configuration of system attributes finds its database attributes, and how values are
/// imported into them, through the systems' definition manager.
/// </summary>
public class ConfigurationAttributeDefinitionManagerTests
{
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

    [Fact]
    public void Stored_ids_find_the_systems_attributes_and_only_writable_ones_take_imported_values()
    {
        var manager = new SystemConfigurationAttributeDefinitionManager(ItemPropertyMapperFactory.CreateNew().Get<Domain.System>());
        var configuration = new AttributeConfiguration
        {
            Name = "IFC systems", Type = "ifc-system", GaltenixConfigAttributeManager = manager,
            Elements = new List<IAttributeConfigurationElement>
            {
                new AttributeConfigurationElement { GaltenixAttributeId = "no", ExternalAttributeId = "Tag", Direction = AttributeConfigurationElementDirection.Key },
                new AttributeConfigurationElement { GaltenixAttributeId = "id", ExternalAttributeId = "Name", Direction = AttributeConfigurationElementDirection.ToExternalApplication },
                new AttributeConfigurationElement { GaltenixAttributeId = "gone", ExternalAttributeId = "Name", Direction = AttributeConfigurationElementDirection.ToGaltenix },
            },
        };

        configuration.BuildAndValidateElements(new Model());

        var (number, id, gone) = (configuration.Elements[0], configuration.Elements[1], configuration.Elements[2]);
        Assert.Equal("no", number.GaltenixAttributeDefinition.StringId);
        var converted = number.GaltenixImportAttribute.Converter.Convert(" S-1 ");
        Assert.True(converted.IsValid);
        Assert.Equal("S-1", converted.Value);
        Assert.Null(number.GaltenixImportAttribute.Converter.Convert("").Value);
        Assert.Equal("id", id.GaltenixAttributeDefinition.StringId);
        Assert.Null(id.GaltenixImportAttribute);
        Assert.Null(gone.GaltenixAttributeDefinition);
        Assert.Same(manager, configuration.GaltenixConfigAttributeManager);
    }
}
