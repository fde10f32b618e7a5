/*
 * Modelled room identified by a ModelledRoomId, with a RequestStatus and a description.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IModelledRoom : IIdentifiable
    {
        ModelledRoomId Id { get; }

        RequestStatus Status { get; }

        string Description { get; }
    }
}
