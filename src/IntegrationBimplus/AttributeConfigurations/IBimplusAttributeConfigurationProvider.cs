/*
 * Contract for getting whichever room attribute configuration is currently in effect.
 */
using Integration.Concepts;

namespace Integration.Bimplus.AttributeConfigurations
{
  public interface IBimplusAttributeConfigurationProvider
  {
    IAttributeConfiguration GetCurrentRoomAttributeConfiguration();
  }
}
