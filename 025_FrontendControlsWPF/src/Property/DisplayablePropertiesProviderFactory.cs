using System;
using Infrastructure.ORM;
using Ninject;
using Ninject.Syntax;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>The provider bound in the container for the item's kind, loaded with the item.</summary>
    public class DisplayablePropertiesProviderFactory : IDisplayablePropertiesProviderFactory
    {
        private readonly IResolutionRoot resolutionRoot;

        public DisplayablePropertiesProviderFactory(IResolutionRoot resolutionRoot)
        {
            this.resolutionRoot = resolutionRoot;
        }

        public DbParametricItemDisplayablePropertiesProvider<T> GetFor<T>(T item) where T : DbParametricItem
        {
            var provider = resolutionRoot.TryGet<DbParametricItemDisplayablePropertiesProvider<T>>()
                           ?? throw new InvalidOperationException("No properties provider is bound for " + typeof(T).Name + ".");
            provider.Load(item);
            return provider;
        }
    }
}
