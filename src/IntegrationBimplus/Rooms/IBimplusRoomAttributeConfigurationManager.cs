using Integration.Bimplus.AttributeConfigurations;

namespace Integration.Bimplus.Rooms
{
    /// <summary>
    /// The attribute configurations of Bimplus rooms and the one selected for the room sync.
    /// </summary>
    public interface IBimplusRoomAttributeConfigurationManager : IBimplusAttributeConfigurationManager
    {
    }
}
