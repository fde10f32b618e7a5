using System;
using Integration.Components.Concepts;

namespace Integration.Components
{
    public interface IPlannedOccurrence : IIdentifiable, IEquatable<IPlannedOccurrence>
    {
        PlannedOccurrenceId Id { get; }
        RequestStatus Status { get; }
        string Description { get; }
        /// <summary>
        /// An int count; IOccurrence reports its own count as GrossQuantity.
        /// </summary>
        int Quantity { get; }
    }
}
