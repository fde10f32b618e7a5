using Integration.Concepts.Components.Concepts;
using Integration.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    /// <summary>
    /// Modelled system with its discipline.
    /// </summary>
    public interface IModelledSystemContainer
    {
        ModelledSystemExtId ExtID { get; }

        ModelledSystemKey Key { get; }

        Discipline Discipline { get; }

        string Description { get; }

        /// <summary>
        /// Unique id of the equipment the system is based on in the model.
        /// </summary>
        string BaseEquipmentUniqueId { get; }
    }
}
