/*
 * Synchronizes external rooms with domain rooms using the given options. It reports progress only
 * when a notifier is passed and returns the executer's result.
 */
using System;
using System.Threading.Tasks;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Syncing.Executer;
using Integration.Concepts.Syncing;

namespace Desktop.Bimplus
{
    public interface IBimPlusRoomSyncService
    {
        Task<SyncExecuterResult<IExternalRoom, Domain.Room>> SyncAsync(IProgress<SyncExecuterProgress>? progressNotifier, SyncExecuterOptions options);
    }
}
