/*
 * Synchronizes linked pairs of external and domain rooms through a sync manager, reporting one
 * progress step per pair. The first pair not in the Linked state aborts the run with an exception,
 * after earlier pairs have already been synced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure;
using Infrastructure.Extensions;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Ifc.Room
{
    public class SyncService
    {
        private readonly ISyncOptions syncOptions;
        private readonly IEnumerable<ILinkedItem<IExternalRoom, Domain.Room>> dataToSync;
        private readonly IfcSyncManager<IExternalRoom, Domain.Room> syncManager;

        public SyncService(
            ISyncOptions syncOptions,
            IEnumerable<ILinkedItem<IExternalRoom, Domain.Room>> dataToSync,
            IfcSyncManager<IExternalRoom, Domain.Room> syncManager)
        {
            this.syncOptions = syncOptions;
            this.dataToSync = dataToSync.AsList();
            this.syncManager = syncManager;
        }

        public void Sync(IProgressNotifier progressNotifier)
        {
            progressNotifier.StartProgress(this.dataToSync.Count());

            foreach (var linkedItem in this.dataToSync)
            {
                // Stepping before the state check means a rejected pair still advances progress.
                progressNotifier.Step();

                if (linkedItem.State != LinkedItemStates.Linked)
                {
                    throw new ArgumentException($"Sync currently only supports linking of 1:1 matches. State:{linkedItem.State} - {linkedItem.StateLabel}");
                }

                // Only the update-from-IFC option is passed on; the two trailing arguments are
                // always false here.
                this.syncManager.SyncItemData(
                    linkedItem.GaltenixItem,
                    linkedItem.ExternalElement,
                    this.syncOptions.UpdateGaltenixFromIfc,
                    false, false);
            }
        }
    }
}
