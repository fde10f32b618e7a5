using System;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Infrastructure.ORM.Property
{
    /// <summary>
    /// The descriptor builder of some item type.
    /// </summary>
    public interface IItemPropertyMapperAttributeDescriptorBuilder
    {
        /// <summary>The item type whose attributes are described.</summary>
        Type EntityType { get; }

        /// <summary>The descriptor of the attribute; null for null.</summary>
        IAttributeDescriptor GetAttributeDescriptorForAttributeDefinition(AttributeDefinition definition);

        /// <summary>The descriptor of the item's attribute with the string id; null when it has none.</summary>
        IAttributeDescriptor GetAttributeDescriptorByStringId(string stringId);
    }

    /// <summary>
    /// Gives the descriptors of an item type's attributes, as its property mapper offers them.
    /// </summary>
    public interface IItemPropertyMapperAttributeDescriptorBuilder<TItem> : IItemPropertyMapperAttributeDescriptorBuilder
        where TItem : DbParametricItem
    {
    }

    public class ItemPropertyMapperAttributeDescriptorBuilder<TItem> : IItemPropertyMapperAttributeDescriptorBuilder<TItem>
        where TItem : DbParametricItem
    {
        private readonly IItemPropertyMapper<TItem> mapper;

        public ItemPropertyMapperAttributeDescriptorBuilder(IItemPropertyMapper<TItem> mapper)
        {
            this.mapper = mapper;
        }

        public Type EntityType => typeof(TItem);

        public IAttributeDescriptor GetAttributeDescriptorForAttributeDefinition(AttributeDefinition definition)
        {
            return definition == null ? null : new AttributeDescriptor(definition);
        }

        public IAttributeDescriptor GetAttributeDescriptorByStringId(string stringId)
        {
            return mapper.TryGetPropertyRecursiveById(stringId, out var definition) ? new AttributeDescriptor(definition) : null;
        }
    }

    public static class ItemPropertyMapperAttributeDescriptorBuilder
    {
        public static ItemPropertyMapperAttributeDescriptorBuilder<TItem> Create<TItem>(IItemPropertyMapper<TItem> mapper)
            where TItem : DbParametricItem
        {
            return new ItemPropertyMapperAttributeDescriptorBuilder<TItem>(mapper);
        }
    }
}
