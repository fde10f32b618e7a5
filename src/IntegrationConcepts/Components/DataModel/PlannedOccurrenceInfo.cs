using System;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    /// <summary>
    /// A planned (database) occurrence, by its cache id.
    /// </summary>
    public class PlannedOccurrenceInfo : IPlannedOccurrence
    {
        public PlannedOccurrenceId Id { get; set; }

        public RequestStatus Status { get; set; }

        public string Description { get; set; }

        public int Quantity { get; set; }

        /// <summary>
        /// Without an id this stands for no planned occurrence.
        /// </summary>
        public bool IsEmpty()
        {
            return Id == null || Id.IsEmpty();
        }

        public bool IsUnknown()
        {
            return Status == RequestStatus.Unknown;
        }

        /// <summary>
        /// Two planned occurrences are the same when their ids are.
        /// </summary>
        public bool Equals(IPlannedOccurrence other)
        {
            return other != null && Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            return obj is IPlannedOccurrence other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        public override string ToString()
        {
            return Description ?? Convert.ToString(Id);
        }
    }
}
