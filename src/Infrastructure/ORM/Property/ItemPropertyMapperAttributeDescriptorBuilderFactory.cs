using System;
using System.Reflection;
using Infrastructure.ORM.Property.Mapper;

namespace Infrastructure.ORM.Property
{
    /// <summary>
    /// Builds the descriptor builder over the item type's property mapper from the mapper factory.
    /// </summary>
    public sealed class ItemPropertyMapperAttributeDescriptorBuilderFactory : IItemPropertyMapperAttributeDescriptorBuilderFactory
    {
        private static readonly MethodInfo CreateMethod = typeof(ItemPropertyMapperAttributeDescriptorBuilderFactory)
            .GetMethod(nameof(Create), BindingFlags.NonPublic | BindingFlags.Instance);

        private readonly IItemPropertyMapperFactory mapperFactory;

        public ItemPropertyMapperAttributeDescriptorBuilderFactory(IItemPropertyMapperFactory mapperFactory)
        {
            this.mapperFactory = mapperFactory;
        }

        public IItemPropertyMapperAttributeDescriptorBuilder Create(Type itemType)
        {
            return (IItemPropertyMapperAttributeDescriptorBuilder)CreateMethod.MakeGenericMethod(itemType).Invoke(this, null);
        }

        private IItemPropertyMapperAttributeDescriptorBuilder Create<TItem>()
            where TItem : DbParametricItem
        {
            return ItemPropertyMapperAttributeDescriptorBuilder.Create(mapperFactory.Get<TItem>());
        }
    }
}
