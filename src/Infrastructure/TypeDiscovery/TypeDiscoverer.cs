using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject;

namespace Infrastructure.TypeDiscovery
{
    /// <summary>
    /// Finds the program's types.
    /// </summary>
    public interface ITypeDiscoverer
    {
        /// <summary>
        /// The concrete types that implement or derive from <typeparamref name="T"/>.
        /// </summary>
        IEnumerable<Type> FindMultiple<T>();
    }

    /// <summary>
    /// An instance of each concrete type that implements <typeparamref name="T"/> (e.g. every
    /// module that registers mappings at start).
    /// </summary>
    public interface IInstancesOf<out T> : IEnumerable<T>
    {
    }

    /// <summary>
    /// Finds the types in the program's assembly.
    /// </summary>
    public sealed class TypeDiscoverer : ITypeDiscoverer
    {
        private static readonly Lazy<Type[]> ProgramTypes = new Lazy<Type[]>(() =>
        {
            try
            {
                return typeof(TypeDiscoverer).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        });

        public IEnumerable<Type> FindMultiple<T>()
        {
            return ProgramTypes.Value
                .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && typeof(T).IsAssignableFrom(t))
                .ToList();
        }
    }

    /// <summary>
    /// The instances of the discovered types, each made by the container.
    /// </summary>
    public sealed class InstancesOf<T> : IInstancesOf<T>
    {
        private readonly IKernel kernel;
        private readonly ITypeDiscoverer discoverer;

        public InstancesOf(IKernel kernel, ITypeDiscoverer discoverer)
        {
            this.kernel = kernel;
            this.discoverer = discoverer;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return discoverer.FindMultiple<T>().Select(type => (T)kernel.Get(type)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
