using Infrastructure.ORM.Attribute;
using Integration.Concepts.Syncing;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The creator of an external system in which no attribute can be created: creates nothing.
    /// </summary>
    public class DisabledExternalAttributeCreator : ExternalAttributeCreatorBase
    {
        public DisabledExternalAttributeCreator(IConfigurationAttributeDefinitionManager galtenixConfigAttributeManager)
            : base(galtenixConfigAttributeManager)
        {
            Description = string.Empty;
        }

        public override IAttributeConfigurationElement CreateExternalAttribute(IAttributeDescriptor galtenixAttribute, int configId)
        {
            return null;
        }
    }
}
