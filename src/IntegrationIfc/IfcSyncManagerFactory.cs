using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.Units;
using Integration.Concepts;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;

namespace Integration.Ifc
{
    /// <summary>
    /// Makes the IFC sync managers: each one is set to the given configuration and data source name.
    /// </summary>
    public class IfcSyncManagerFactory<TExternalElement, TDbItem> : ISyncManagerFactory<IfcSyncManager<TExternalElement, TDbItem>, TDbItem, TExternalElement>
        where TExternalElement : IExternalItem
        where TDbItem : DbParametricItem, new()
    {
        private readonly ISyncManagerFailureHandler failureHandler;
        private readonly IUnitPreferences unitPreferences;
        private readonly IDbItemPersisterFactory persisterFactory;

        public IfcSyncManagerFactory(ISyncManagerFailureHandler failureHandler, IUnitPreferences unitPreferences, IDbItemPersisterFactory persisterFactory)
        {
            this.failureHandler = failureHandler;
            this.unitPreferences = unitPreferences;
            this.persisterFactory = persisterFactory;
        }

        public IfcSyncManager<TExternalElement, TDbItem> Create(IAttributeConfiguration configuration, string externalDataSourceName)
        {
            var manager = new IfcSyncManager<TExternalElement, TDbItem>(this.failureHandler, this.unitPreferences, this.persisterFactory);
            manager.SetConfiguration(configuration);
            manager.SetExternalApplicationName(externalDataSourceName);
            return manager;
        }
    }
}
