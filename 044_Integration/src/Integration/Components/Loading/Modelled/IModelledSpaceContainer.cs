using Integration.Components.Concepts;

namespace Integration.Components.Loading.Modelled
{
    /// <summary>
    /// Modelled space; it uses the same id and key types as rooms.
    /// </summary>
    public interface IModelledSpaceContainer
    {
        ModelledRoomExtId ExtID { get; }

        ModelledRoomKey Key { get; }

        ModelledInstanceExtId InstanceExtId { get; }

        string Description { get; }
    }
}
