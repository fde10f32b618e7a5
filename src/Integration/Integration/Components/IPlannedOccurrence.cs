/*
 * Planned occurrence with a typed id, a status, a description and an integer quantity,
 * identifiable and equatable to its own kind.
 */
using System;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IPlannedOccurrence : IIdentifiable, IEquatable<IPlannedOccurrence>
    {
        PlannedOccurrenceId Id { get; }
        RequestStatus Status { get; }
        string Description { get; }
        int Quantity { get; }
    }
}
