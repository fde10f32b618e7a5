/*
 * Contract for a check that receives a planned system external id together with a new and an
 * existing internal planned system id.
 */
using Domain;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IDebugThrowHelper
    {
        void ThrowIfMultiplePlannedSystemIdsResolveToSameExtIdInDebug(
            PlannedSystemExtId extId, PlannedSystemId newSystemId, PlannedSystemId existingSystemId);
    }
}
