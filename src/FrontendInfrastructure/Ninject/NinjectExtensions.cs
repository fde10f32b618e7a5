using System;
using System.Linq;
using System.Reflection;
using Frontend.Infrastructure.DI;
using Microsoft.Extensions.DependencyInjection;
using Ninject.Syntax;

namespace Frontend.Infrastructure.Ninject
{
    /// <summary>
    /// Binding helpers for IoCModules.
    /// </summary>
    public static class NinjectExtensions
    {
        /// <summary>
        /// Registers a named HttpClient with the module's Microsoft DI services. The kernel's
        /// IHttpClientFactory hands out the clients by that name.
        /// </summary>
        public static IHttpClientBuilder AddHttpClient(this IoCModule module, string name)
        {
            return module.NativeServices.AddHttpClient(name);
        }

        /// <summary>
        /// Binds the service to the one concrete class of the service's assembly that implements it;
        /// with includeNonPublic an internal class counts too.
        /// </summary>
        public static IBindingWhenInNamedWithOrOnSyntax<T> ToImplementation<T>(this IBindingToSyntax<T> syntax, bool includeNonPublic = false)
        {
            var service = typeof(T);
            var candidates = (includeNonPublic ? LoadableTypes(service.Assembly) : service.Assembly.GetExportedTypes())
                .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && service.IsAssignableFrom(t))
                .ToList();
            if (candidates.Count != 1)
            {
                throw new InvalidOperationException($"{service.FullName} needs exactly one implementation, found {candidates.Count}.");
            }

            return syntax.To(candidates[0]);
        }

        /// <summary>
        /// Types whose dependencies cannot be loaded are skipped (as Configure does).
        /// </summary>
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
