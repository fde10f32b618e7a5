/*
 * Declares one parameterless method that returns a room attribute configuration.
 */
namespace Integration.Concepts.Configurations.Providers
{
	public interface IGetRoomAttributeConfiguration
	{
		IAttributeConfiguration GetCurrentRoomAttributeConfiguration();
	}
}
