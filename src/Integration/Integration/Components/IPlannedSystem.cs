/*
 * Planned system with a typed id, a read-only primary flag, a status and a description. Its system
 * component is held as a Maybe of planned occurrence info.
 */
using System;
using Integration.Concepts.Syntax;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components
{
    public interface IPlannedSystem : IIdentifiable, IEquatable<IPlannedSystem>
    {
        PlannedSystemId Id { get; }
        bool IsPrimary { get; }
        Maybe<PlannedOccurrenceInfo> SystemComponent { get; }
        RequestStatus Status { get; }
        string Description { get; }
    }
}
