using System;

namespace Infrastructure.ORM.Property
{
    /// <summary>
    /// Gives the attribute descriptor builder of an item type known only at run time.
    /// </summary>
    public interface IItemPropertyMapperAttributeDescriptorBuilderFactory
    {
        IItemPropertyMapperAttributeDescriptorBuilder Create(Type itemType);
    }
}
