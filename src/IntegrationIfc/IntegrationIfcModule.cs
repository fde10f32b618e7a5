using System;
using Frontend.Infrastructure.DI;
using Ifc.Base;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Ifc.Configuration;
using Ninject;

namespace Integration.Ifc
{
    /// <summary>
    /// The bindings of the IFC integration (found by Configure.DiscoverAndConfigure like every
    /// IoCModule of the program): one data source for the program, the store of its connected
    /// model for the jobs that take a Func&lt;IIfcObjectStore&gt;, and the current attribute
    /// configurations.
    /// </summary>
    public class IntegrationIfcModule : IoCModule
    {
        public override void Load()
        {
            Bind<IfcEngineDataSource>().ToSelf().InSingletonScope();
            Bind<IIfcDataSource>().ToMethod(c => c.Kernel.Get<IfcEngineDataSource>());
            Bind<Func<IIfcObjectStore>>().ToMethod(c =>
            {
                var dataSource = c.Kernel.Get<IfcEngineDataSource>();
                return () => dataSource.ObjectStore;
            });
            // The syncs of occurrences and rooms with the model make their managers through these.
            Bind<ISyncManagerFactory<IfcSyncManager<IExternalOccurrence, Domain.Occurrence>, Domain.Occurrence, IExternalOccurrence>>()
                .To<IfcSyncManagerFactory<IExternalOccurrence, Domain.Occurrence>>();
            Bind<ISyncManagerFactory<IfcSyncManager<IExternalRoom, Domain.Room>, Domain.Room, IExternalRoom>>()
                .To<IfcSyncManagerFactory<IExternalRoom, Domain.Room>>();
            Bind<IIfcOccurrenceSyncer>().To<IfcOccurrenceSyncer>();
            // The data source's occurrence handler matches through this manager.
            Bind<Integration.Concepts.Syncing.ISyncManager<IExternalOccurrence, Domain.Occurrence>>().To<IfcSyncManager<IExternalOccurrence, Domain.Occurrence>>();
            // The current room, article, occurrence and system mappings the IFC jobs read, over
            // the configuration managers the desktop binds.
            Bind<IIfcConfigurationProvider>().To<IfcAttributeConfigurationProvider>().InSingletonScope();
        }
    }
}
