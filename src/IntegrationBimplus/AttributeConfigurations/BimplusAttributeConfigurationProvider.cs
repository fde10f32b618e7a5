/*
 * Supplies the current room attribute configuration by passing the request straight to the room
 * attribute configuration manager given to its constructor, and keeps no state beyond that
 * reference.
 */
using Integration.Bimplus.Rooms;
using Integration.Concepts;

namespace Integration.Bimplus.AttributeConfigurations
{
  public class BimplusAttributeConfigurationProvider : IBimplusAttributeConfigurationProvider
  {
    private readonly IBimplusRoomAttributeConfigurationManager roomAttributeConfigurationManager;

    public BimplusAttributeConfigurationProvider(IBimplusRoomAttributeConfigurationManager roomAttributeConfigurationManager)
    {
      this.roomAttributeConfigurationManager = roomAttributeConfigurationManager;
    }

    public IAttributeConfiguration GetCurrentRoomAttributeConfiguration()
    {
      return roomAttributeConfigurationManager.GetConfiguration();
    }
  }
}
