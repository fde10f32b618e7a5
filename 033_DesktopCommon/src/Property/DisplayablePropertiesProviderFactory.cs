using System;
using System.Collections.Generic;
using System.Linq;
using Frontend.Controls.WPF.Property;
using Infrastructure.ORM;
using Infrastructure.TypeDiscovery;
using Ninject;
using Ninject.Syntax;

namespace Desktop.Common.Property
{
    /// <summary>
    /// Gives for a database item the program's properties provider of its type (the
    /// <see cref="DbParametricItemDisplayablePropertiesProvider{T}"/> subclass for it), made by the
    /// container and loaded with the item.
    /// </summary>
    public class DisplayablePropertiesProviderFactory : IDisplayablePropertiesProviderFactory
    {
        private readonly IResolutionRoot resolutionRoot;
        private readonly List<Type> providerTypes;

        public DisplayablePropertiesProviderFactory(ITypeDiscoverer typeDiscoverer, IResolutionRoot resolutionRoot)
        {
            this.resolutionRoot = resolutionRoot;
            providerTypes = typeDiscoverer.FindMultiple<IDbParametricItemDisplayablePropertiesProvider>().Where(type => ItemTypeOf(type) != null).ToList();
        }

        /// <summary>True when a provider stands for items of the type.</summary>
        public bool CanProvideFor(Type itemType) => ProviderTypeFor(itemType) != null;

        public IDisplayablePropertiesProvider GetFor(DbParametricItem item)
        {
            var providerType = ProviderTypeFor(item.GetType());
            if (providerType == null)
                return null;

            var provider = (IDisplayablePropertiesProvider) resolutionRoot.Get(providerType);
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
