using System;
using Infrastructure.ORM;
using Integration.Concepts.Model;
using Ninject;
using Ninject.Syntax;

namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// Takes the sync manager bound for the item kinds from the container and sets the
    /// configuration on it; the configuration's type ("Room <-> Bimplus Space") names the other side
    /// in the manager's messages.
    /// </summary>
    public class SyncMatchFactory : ISyncMatchFactory
    {
        private readonly IResolutionRoot container;

        public SyncMatchFactory(IResolutionRoot container)
        {
            this.container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public ISyncManager<TExternalElement, TDbItem> GetSyncManager<TExternalElement, TDbItem>(IAttributeConfiguration configuration)
            where TExternalElement : IExternalItem
            where TDbItem : IParametricItem
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            var syncManager = container.Get<ISyncManager<TExternalElement, TDbItem>>();
            syncManager.SetConfiguration(configuration);
            if (configuration.Type != null)
            {
                syncManager.SetExternalApplicationName(configuration.Type);
            }

            return syncManager;
        }
    }
}
