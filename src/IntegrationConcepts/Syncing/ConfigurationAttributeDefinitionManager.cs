using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import;

namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// The attributes of one item type that configurations map: found by their current id in the
    /// item's property mapper (stored ids go through the translator first, where the type has
    /// one), and imported through the type's import attribute provider.
    /// </summary>
    public class ConfigurationAttributeDefinitionManager<TItem> : IConfigurationAttributeDefinitionManager<TItem>
        where TItem : DbParametricItem
    {
        private readonly IItemPropertyMapper<TItem> propertyMapper;
        private readonly IImportAttributeProvider importAttributeProvider;

        public ConfigurationAttributeDefinitionManager(IConfigAttributeIdTranslator attributeIdTranslator, IItemPropertyMapper<TItem> propertyMapper, IImportAttributeProvider importAttributeProvider)
        {
            AttributeIdTranslator = attributeIdTranslator;
            this.propertyMapper = propertyMapper;
            this.importAttributeProvider = importAttributeProvider;
            DescriptorBuilder = new ItemPropertyMapperAttributeDescriptorBuilder<TItem>(propertyMapper);
        }

        /// <summary>
        /// For a type whose stored ids are its current ids.
        /// </summary>
        public ConfigurationAttributeDefinitionManager(IItemPropertyMapper<TItem> propertyMapper, IImportAttributeProvider importAttributeProvider)
            : this(null, propertyMapper, importAttributeProvider)
        {
        }

        public IConfigAttributeIdTranslator AttributeIdTranslator { get; }

        public IItemPropertyMapperAttributeDescriptorBuilder DescriptorBuilder { get; }

        /// <summary>
        /// Null when the item type has no attribute with the id.
        /// </summary>
        public IAttributeDescriptor GetAttributeDescriptorForId(string id)
        {
            return id != null && propertyMapper.TryGetPropertyRecursiveById(id, out var definition)
                ? new AttributeDescriptor(definition)
                : null;
        }

        public IImportAttribute GetImportAttribute(IAttributeDefinition attributeDefinition)
        {
            return attributeDefinition == null ? null : importAttributeProvider.GetImportAttribute(attributeDefinition);
        }

        public IEnumerable<IAttributeDescriptor> GetRuntimeAttributes()
        {
            return propertyMapper.GetAllProperties().Select(definition => new AttributeDescriptor(definition)).ToList();
        }
    }
}
