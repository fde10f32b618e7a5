using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;
using Infrastructure.TypeDiscovery;
using Ninject;
using Ninject.Syntax;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// The provider bound in the container for the item's kind, else the program's provider class
    /// for its type (the <see cref="DbParametricItemDisplayablePropertiesProvider{T}"/> subclass of
    /// that type, made by the container), loaded with the item.
    /// </summary>
    public class DisplayablePropertiesProviderFactory : IDisplayablePropertiesProviderFactory
    {
        private readonly IResolutionRoot resolutionRoot;
        private readonly List<Type> providerTypes;

        public DisplayablePropertiesProviderFactory(IResolutionRoot resolutionRoot, ITypeDiscoverer typeDiscoverer)
        {
            this.resolutionRoot = resolutionRoot;
            providerTypes = typeDiscoverer.FindMultiple<IDbParametricItemDisplayablePropertiesProvider>().Where(type => ItemTypeOf(type) != null).ToList();
        }

        /// <summary>True when a provider class stands for items of the type.</summary>
        public bool CanProvideFor(Type itemType) => ProviderTypeFor(itemType) != null;

        public IDisplayablePropertiesProvider GetFor<T>(T item) where T : DbParametricItem
        {
            var providerType = ProviderTypeFor(item.GetType());
            var provider = (IDisplayablePropertiesProvider) resolutionRoot.TryGet<DbParametricItemDisplayablePropertiesProvider<T>>()
                           ?? (providerType == null ? null : (IDisplayablePropertiesProvider) resolutionRoot.Get(providerType))
                           ?? throw new InvalidOperationException("No properties provider is bound for " + typeof(T).Name + ".");
            provider.Load(item);
            return provider;
        }

        private Type ProviderTypeFor(Type itemType) => providerTypes.FirstOrDefault(type => ItemTypeOf(type) == itemType);

        private static Type ItemTypeOf(Type providerType)
        {
            for (var type = providerType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(DbParametricItemDisplayablePropertiesProvider<>))
                    return type.GetGenericArguments()[0];
            }
            return null;
        }
    }
}
