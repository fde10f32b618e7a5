using System;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    /// <summary>
    /// A planned (database) room, by its cache id.
    /// </summary>
    public class PlannedRoomInfo : IPlannedRoom
    {
        public PlannedRoomId Id { get; set; }

        public RequestStatus Status { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Without an id this stands for no planned room.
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
        /// Two planned rooms are the same when their ids are.
        /// </summary>
        public bool Equals(IPlannedRoom other)
        {
            return other != null && Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            return obj is IPlannedRoom other && Equals(other);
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
