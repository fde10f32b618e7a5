using System.Collections.Generic;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property;
using Integration.Concepts.Import;

namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// The database attributes one kind of item offers to configurations: their descriptors by
    /// id, how values are imported into them, and the translator for stored ids.
    /// </summary>
    public interface IConfigurationAttributeDefinitionManager
    {
        IConfigAttributeIdTranslator AttributeIdTranslator { get; }

        IAttributeDescriptor GetAttributeDescriptorForId(string id);

        IImportAttribute GetImportAttribute(IAttributeDefinition attributeDefinition);

        /// <summary>The descriptor builder of the item type, which names the type.</summary>
        IItemPropertyMapperAttributeDescriptorBuilder DescriptorBuilder { get; }

        /// <summary>
        /// The item type's attributes as they stand at run time (its own and the related items'),
        /// which the editor's attribute picker offers.
        /// </summary>
        IEnumerable<IAttributeDescriptor> GetRuntimeAttributes();
    }

    /// <summary>
    /// The definition manager of one item type (Article, Occurrence, Room, System, ...), as the
    /// container hands it to those who ask by item type.
    /// </summary>
    public interface IConfigurationAttributeDefinitionManager<TItem> : IConfigurationAttributeDefinitionManager
    {
    }
}
