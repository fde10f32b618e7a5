using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace Infrastructure.ORM.Property.Mapper
{
    /// <summary>
    /// Gives each item type's property mapper: the type's <see cref="ItemPropertyMapper{TItem}"/>
    /// subclass (made with this factory), or one that offers all the item's database attributes.
    /// </summary>
    public sealed class ItemPropertyMapperFactory : IItemPropertyMapperFactory
    {
        private readonly ConcurrentDictionary<Type, object> mappers = new ConcurrentDictionary<Type, object>();

        private ItemPropertyMapperFactory()
        {
        }

        public static ItemPropertyMapperFactory CreateNew() => new ItemPropertyMapperFactory();

        public IItemPropertyMapper<TItem> Get<TItem>() where TItem : DbParametricItem
        {
            if (mappers.TryGetValue(typeof(TItem), out var mapper))
                return (IItemPropertyMapper<TItem>)mapper;

            return (IItemPropertyMapper<TItem>)mappers.GetOrAdd(typeof(TItem), _ => Create<TItem>());
        }

        private IItemPropertyMapper<TItem> Create<TItem>() where TItem : DbParametricItem
        {
            var mapperInterface = typeof(IItemPropertyMapper<TItem>);
            var mapperType = new[] { typeof(TItem).Assembly, typeof(ItemPropertyMapperFactory).Assembly }
                .Distinct()
                .SelectMany(LoadableTypes)
                .FirstOrDefault(t => !t.IsAbstract && !t.IsGenericTypeDefinition && mapperInterface.IsAssignableFrom(t)
                                     && t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IItemPropertyMapperFactory) }, null) != null);

            return mapperType == null
                ? new ItemPropertyMapper<TItem>(this)
                : (IItemPropertyMapper<TItem>)Activator.CreateInstance(mapperType, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { this }, null);
        }

        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
