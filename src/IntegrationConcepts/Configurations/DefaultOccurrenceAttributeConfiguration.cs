using Domain;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Syncing;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The built-in IFC occurrence mapping. Occurrences need no key (they are matched through
    /// their article and room), so it maps no attribute.
    /// </summary>
    public class DefaultOccurrenceAttributeConfiguration : DefaultAttributeConfiguration
    {
        public DefaultOccurrenceAttributeConfiguration(IConfigurationAttributeDefinitionManager galtenixAttributeManager,
                                                       IItemCache itemCache,
                                                       IItemPropertyMapper<Occurrence> mapper,
                                                       IExternalAttributeManager externalAttributeManager)
            : base(galtenixAttributeManager, "ifc-occurrence", itemCache, BuiltInConfigurationId.IfcOccurrence)
        {
            // Occurrence configurations are built without a key, as the builder builds the stored ones.
            NeedsKey = false;
            // Runs after every element is added: validation sees only the elements present here.
            BuildAndValidateElements(externalAttributeManager);
        }
    }
}
