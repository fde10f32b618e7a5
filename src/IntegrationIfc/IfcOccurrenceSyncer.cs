/*
 * Syncs every linked pair from an earlier match result. One sync manager is built from the
 * settings' attribute configuration and source name. Each linked item's data then goes through
 * that manager while progress advances.
 */
namespace Integration.Ifc
{
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.Syncing;
using Infrastructure;

    public class IfcOccurrenceSyncer : IIfcOccurrenceSyncer
    {
        private readonly ISyncManagerFactory<IfcSyncManager<IExternalOccurrence, Domain.Occurrence>, Domain.Occurrence, IExternalOccurrence> syncManagerFactory;
        
        public IfcOccurrenceSyncer(ISyncManagerFactory<IfcSyncManager<IExternalOccurrence, Domain.Occurrence>, Domain.Occurrence, IExternalOccurrence> syncManagerFactory)
        {
            this.syncManagerFactory = syncManagerFactory;
        }

        public void Sync(MatchSettings settings, IProgressNotifier progressNotifier, bool shouldUpdateGaltenixItem)
        {
            var manager = syncManagerFactory.Create(settings.AttributeConfiguration, settings.ExternalDataSourceName);

            // The progress total comes from LinkedCount before the loop, and each linked item
            // takes one step.
            progressNotifier.StartProgress(settings.MatchResult.LinkedCount);
            foreach (var item in settings.MatchResult.Linked)
            {
                // The step comes before the sync call, so an item counts as progressed even if its
                // sync throws.
                progressNotifier.Step();

                // A one-to-one link holds its element in ExternalElement, a one-to-many link in
                // ExternalElements; the other one is null.
                manager.SyncItemData(item.GaltenixItem, externalItem: item.ExternalElement, externalItems: item.ExternalElements, shouldUpdateGaltenixItem: shouldUpdateGaltenixItem);
            }
        }
    }
}
