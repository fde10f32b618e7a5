using System;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    /// <summary>
    /// A modelled space as loaded from the model, by its cache id.
    /// </summary>
    public class ModelledSpaceInfo : IModelledSpace
    {
        public ModelledSpaceId Id { get; set; }

        public RequestStatus Status { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Without an id this stands for no modelled space.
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
