using Domain;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Syncing;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The built-in IFC system mapping: the system's Name is the key, matched with the system
    /// number, and its LongName fills the system name.
    /// </summary>
    public class DefaultSystemAttributeConfiguration : DefaultAttributeConfiguration
    {
        public DefaultSystemAttributeConfiguration(IConfigurationAttributeDefinitionManager galtenixAttributeManager,
                                                   IItemCache itemCache,
                                                   IItemPropertyMapper<Domain.System> mapper,
                                                   IExternalAttributeManager externalAttributeManager)
            : base(galtenixAttributeManager, "ifc-system", itemCache, BuiltInConfigurationId.IfcSystem)
        {
            AddElement(mapper.GetProperty(x => x.Number).StringId, "Name", AttributeConfigurationElementDirection.Key);
            AddElement(mapper.GetProperty(x => x.Name).StringId, "LongName", AttributeConfigurationElementDirection.ToGaltenix);
            // Runs after every element is added: validation sees only the elements present here.
            BuildAndValidateElements(externalAttributeManager);
        }
    }
}
