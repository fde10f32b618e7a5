/*
 * Modelled room wrapper with an external id, a key, a description and an instance external id.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledRoomContainer
    {
        ModelledRoomExtId ExtID { get; }

        ModelledRoomKey Key { get; }

        ModelledInstanceExtId InstanceExtId { get; }

        string Description { get; }
    }
}
