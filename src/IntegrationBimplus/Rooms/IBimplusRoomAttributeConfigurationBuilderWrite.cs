using Integration.Concepts;

namespace Integration.Bimplus.Rooms
{
    /// <summary>
    /// Builds and stores the attribute configurations of Bimplus rooms.
    /// </summary>
    public interface IBimplusRoomAttributeConfigurationBuilderWrite : IAttributeConfigurationBuilderWrite
    {
    }
}
