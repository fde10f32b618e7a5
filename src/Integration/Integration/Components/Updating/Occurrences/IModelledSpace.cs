/*
 * Modelled space identified by a ModelledSpaceId, with a RequestStatus and a description.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IModelledSpace : IIdentifiable
    {
        ModelledSpaceId Id { get; }

        RequestStatus Status { get; }

        string Description { get; }
    }
}
