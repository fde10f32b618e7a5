using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.Syncing;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Base of the external attribute creators: makes the element of the database attribute the
    /// way a configuration makes its new elements.
    /// </summary>
    public abstract class ExternalAttributeCreatorBase : IExternalAttributeCreator
    {
        private readonly IConfigurationAttributeDefinitionManager galtenixConfigAttributeManager;

        protected ExternalAttributeCreatorBase(IConfigurationAttributeDefinitionManager galtenixConfigAttributeManager)
        {
            this.galtenixConfigAttributeManager = galtenixConfigAttributeManager;
        }

        public string Description { get; protected set; }

        public abstract IAttributeConfigurationElement CreateExternalAttribute(IAttributeDescriptor galtenixAttribute, int configId);

        /// <summary>
        /// A new element of the configuration <paramref name="configId"/> for the database
        /// attribute; the caller adds it to the configuration.
        /// </summary>
        protected IAttributeConfigurationElement CreateConfigurationElement(IAttributeDefinition galtenixAttribute, int configId)
        {
            var configuration = new AttributeConfiguration { Id = configId, GaltenixConfigAttributeManager = galtenixConfigAttributeManager };
            return configuration.CreateNewElement(galtenixAttribute);
        }
    }
}
