using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace Infrastructure.ORM
{
    /// <summary>
    /// The mappers of the item types, one each. A mapper is registered, or else found as the
    /// concrete <see cref="DbItemMapper{TItem}"/> subclass for the type with a constructor
    /// without parameters, and made on first use.
    /// </summary>
    public sealed class DbItemMapperFactory : IDbItemMapperFactory
    {
        // Shared by every factory, so the program has one mapper per item type.
        private static readonly ConcurrentDictionary<Type, IDbItemMapper> mappers = new ConcurrentDictionary<Type, IDbItemMapper>();

        public static DbItemMapperFactory Instance { get; } = new DbItemMapperFactory();

        public IDbItemMapper<TItem> Get<TItem>() where TItem : DbParametricItem
        {
            return (IDbItemMapper<TItem>)Get(typeof(TItem));
        }

        public IDbItemMapper Get(Type itemType)
        {
            if (mappers.TryGetValue(itemType, out var mapper))
                return mapper;

            // Made outside the dictionary's lock: a mapper's relations look up other mappers.
            mapper = CreateMapper(itemType);
            return mappers.GetOrAdd(itemType, mapper);
        }

        public void Register<TItem>(IDbItemMapper<TItem> mapper) where TItem : DbParametricItem
        {
            mappers[typeof(TItem)] = mapper;
        }

        private static IDbItemMapper CreateMapper(Type itemType)
        {
            var mapperInterface = typeof(IDbItemMapper<>).MakeGenericType(itemType);
            var assemblies = new[] { itemType.Assembly, typeof(DbItemMapperFactory).Assembly }.Distinct();
            var mapperType = assemblies
                .SelectMany(LoadableTypes)
                .Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && mapperInterface.IsAssignableFrom(t))
                .FirstOrDefault(t => t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null);

            if (mapperType == null)
                throw new OrmException($"No mapper for {itemType.FullName}.");

            return (IDbItemMapper)Activator.CreateInstance(mapperType, nonPublic: true);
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

    /// <summary>
    /// Gives the mapper of an item type.
    /// </summary>
    public interface IDbItemMapperFactory
    {
        IDbItemMapper<TItem> Get<TItem>() where TItem : DbParametricItem;

        IDbItemMapper Get(Type itemType);
    }

    /// <summary>
    /// The registered mapper of a type (see <see cref="DbItemMapperFactory"/>).
    /// </summary>
    public static class DbItemMapperManager
    {
        public static IDbItemMapper<TItem> GetInstance<TItem>() where TItem : DbParametricItem
        {
            return DbItemMapperFactory.Instance.Get<TItem>();
        }
    }
}
