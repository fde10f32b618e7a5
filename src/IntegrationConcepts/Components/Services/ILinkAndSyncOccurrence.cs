using System.Collections.Generic;
using Domain;

namespace Integration.Concepts.Components.Services
{
    /// <summary>
    /// Syncs the data of an occurrence that is already linked with its modelled instances.
    /// </summary>
    public interface ILinkAndSyncOccurrence<in TInstance>
    {
        /// <summary>
        /// Returns false when syncing fails; it may also throw SyncException.
        /// </summary>
        bool Sync(Occurrence occurrence, IEnumerable<TInstance> instances);
    }
}
