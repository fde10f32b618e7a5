using System;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    /// <summary>
    /// A modelled room as loaded from the model, by its cache id.
    /// </summary>
    public class ModelledRoomInfo : IModelledRoom
    {
        public ModelledRoomId Id { get; set; }

        public RequestStatus Status { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Without an id this stands for no modelled room.
        /// </summary>
        public bool IsEmpty()
        {
            return Id == null || Id.IsEmpty();
        }

        public bool IsUnknown()
        {
            return Status == RequestStatus.Unknown;
        }

        public override string ToString()
        {
            return Description ?? Convert.ToString(Id);
        }
    }
}
