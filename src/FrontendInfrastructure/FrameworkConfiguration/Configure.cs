using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Frontend.Infrastructure.DI;
using Ninject.Modules;

namespace Frontend.Infrastructure.FrameworkConfiguration
{
    /// <summary>
    /// Sets up Container: the creator makes the kernel, then every IoCModule of the named assemblies
    /// is loaded into it.
    /// </summary>
    public static class Configure
    {
        public static void DiscoverAndConfigure<TContainerCreator>(Action<ConfigurationBuilder> configure)
            where TContainerCreator : ICanCreateContainer, new()
        {
            var builder = new ConfigurationBuilder();
            configure?.Invoke(builder);

            var assemblies = builder.AssemblyNames
                .Select(LoadAssembly)
                .Distinct()
                .ToList();

            var kernel = new TContainerCreator().CreateContainer();
            kernel.Load(DiscoverModules(assemblies));
            Container.Set(kernel);
        }

        private static Assembly LoadAssembly(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name)
                   ?? Assembly.Load(new AssemblyName(name));
        }

        /// <summary>
        /// Types whose dependencies cannot be loaded are skipped.
        /// </summary>
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static IEnumerable<INinjectModule> DiscoverModules(IEnumerable<Assembly> assemblies)
        {
            return assemblies
                .SelectMany(LoadableTypes)
                .Where(t => typeof(IoCModule).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.FullName, StringComparer.Ordinal)
                .Select(t => (INinjectModule)Activator.CreateInstance(t));
        }
    }
}
