/*
 * Modelled space wrapper; it reuses the room external id and room key types.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledSpaceContainer
    {
        ModelledRoomExtId ExtID { get; }

        ModelledRoomKey Key { get; }

        ModelledInstanceExtId InstanceExtId { get; }

        string Description { get; }
    }
}
