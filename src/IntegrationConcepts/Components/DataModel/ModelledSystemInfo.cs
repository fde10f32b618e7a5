using System;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    /// <summary>
    /// A modelled system as loaded from the model, by its cache id.
    /// </summary>
    public class ModelledSystemInfo : IModelledSystem
    {
        public ModelledSystemId Id { get; set; }

        public RequestStatus Status { get; set; }

        public string Description { get; set; }

        public bool IsPrimary { get; set; }

        /// <summary>
        /// Unique id of the base equipment (the system component) of the system.
        /// </summary>
        public string BaseEquipmentUniqueId { get; set; }

        /// <summary>
        /// Without an id this stands for no modelled system.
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
