using System;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.DataModel
{
    /// <summary>
    /// A planned (database) system, by its cache id.
    /// </summary>
    public class PlannedSystemInfo : IPlannedSystem
    {
        public PlannedSystemId Id { get; set; }

        public RequestStatus Status { get; set; }

        public string Description { get; set; }

        public bool IsPrimary { get; set; }

        /// <summary>
        /// The occurrence that stands for the system itself, if it has one.
        /// </summary>
        public Maybe<PlannedOccurrenceInfo> SystemComponent { get; set; } = Maybe<PlannedOccurrenceInfo>.Nothing;

        /// <summary>
        /// Without an id this stands for no planned system.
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
        /// Two planned systems are the same when their ids are.
        /// </summary>
        public bool Equals(IPlannedSystem other)
        {
            return other != null && Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            return obj is IPlannedSystem other && Equals(other);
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
