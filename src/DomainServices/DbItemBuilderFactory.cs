using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain.Services
{
    /// <summary>
    /// Gives the readers of the item types over the executer and project the two functions
    /// return at the time of the request. An item type with its own reader (a concrete subclass
    /// of <see cref="DbItemBuilder{TItem}"/>, e.g. the file-attachment readers) gets that one;
    /// every other type gets the plain <see cref="DbItemBuilder{TItem}"/> over its mapper.
    /// </summary>
    public class DbItemBuilderFactory : IDbItemBuilderFactory
    {
        private static readonly ConcurrentDictionary<Type, Type> builderTypes = new ConcurrentDictionary<Type, Type>();

        private readonly Func<ISqlExecuter> getExecuter;
        private readonly Func<IProject> getProject;
        private readonly IDbItemMapperFactory mapperFactory;

        public DbItemBuilderFactory(Func<ISqlExecuter> getExecuter, Func<IProject> getProject, IDbItemMapperFactory mapperFactory)
        {
            this.getExecuter = getExecuter ?? throw new ArgumentNullException(nameof(getExecuter));
            this.getProject = getProject ?? throw new ArgumentNullException(nameof(getProject));
            this.mapperFactory = mapperFactory ?? throw new ArgumentNullException(nameof(mapperFactory));
        }

        /// <summary>
        /// The factory of the legacy code, which names its executer and project itself.
        /// </summary>
        public static DbItemBuilderFactory CreateLegacy(Func<ISqlExecuter> getExecuter, Func<IProject> getProject, IDbItemMapperFactory mapperFactory)
        {
            return new DbItemBuilderFactory(getExecuter, getProject, mapperFactory);
        }

        public DbItemBuilder<TItem> Get<TItem>() where TItem : DbParametricItem, new()
        {
            return (DbItemBuilder<TItem>)Get(typeof(TItem));
        }

        IDbItemBuilder<TItem> IDbItemBuilderFactory.Get<TItem>()
        {
            return Get<TItem>();
        }

        public DbItemBuilder Get(Type itemType)
        {
            var builderType = builderTypes.GetOrAdd(itemType, FindBuilderType);
            var constructor = builderType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => Argument(p.ParameterType, itemType)).ToArray();
            return (DbItemBuilder)constructor.Invoke(arguments);
        }

        private object Argument(Type parameterType, Type itemType)
        {
            if (parameterType.IsAssignableFrom(typeof(ISqlExecuter)))
            {
                return this.getExecuter();
            }

            if (parameterType == typeof(IProject))
            {
                return this.getProject();
            }

            if (parameterType.IsGenericType && parameterType.GetGenericTypeDefinition() == typeof(IDbItemMapper<>))
            {
                return this.mapperFactory.Get(itemType);
            }

            throw new OrmException($"The reader of {itemType.FullName} asks for a {parameterType.Name}, which the factory does not have.");
        }

        private static Type FindBuilderType(Type itemType)
        {
            var builderBase = typeof(DbItemBuilder<>).MakeGenericType(itemType);
            return new[] { itemType.Assembly, typeof(DbItemBuilderFactory).Assembly }
                .Distinct()
                .SelectMany(LoadableTypes)
                .FirstOrDefault(t => !t.IsAbstract && !t.IsGenericTypeDefinition && t != builderBase && builderBase.IsAssignableFrom(t)
                    && t.GetConstructors().Any(c => c.GetParameters().Length > 0))
                ?? builderBase;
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
