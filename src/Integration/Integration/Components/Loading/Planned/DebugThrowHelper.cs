/*
 * Signals, in debug builds only, that two different planned system ids resolved to the same
 * planned external id, by throwing an ArgumentException that names all three values.
 */
using System;
using System.Diagnostics;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public class DebugThrowHelper : IDebugThrowHelper
    {
        public void ThrowIfMultiplePlannedSystemIdsResolveToSameExtIdInDebug(PlannedSystemExtId extId, PlannedSystemId newSystemId, PlannedSystemId existingSystemId)
        {
            ThrowIfMultiplePlannedSystemIdsResolveToSameExtIdInDebugInternal(extId, newSystemId, existingSystemId);
        }

        /// <summary>
        /// Conditional("DEBUG") drops calls to this method when DEBUG is not defined, so the public
        /// method above returns normally in other builds.
        /// </summary>
        [Conditional("DEBUG")]
        private static void ThrowIfMultiplePlannedSystemIdsResolveToSameExtIdInDebugInternal(PlannedSystemExtId extId, PlannedSystemId newSystemId, PlannedSystemId existingSystemId)
        {
            throw new ArgumentException($"PlannedSystemExtId {extId.Value} has somehow been resolved from both PlannedSystemIds with ids {newSystemId.Value} and {existingSystemId.Value}. " +
                                        $"This should not happen and we can't guarantee that this will work.");
        }
    }
}
