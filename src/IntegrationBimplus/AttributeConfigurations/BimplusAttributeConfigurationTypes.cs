/*
 * Declares a constant configuration type string named Room.
 */
namespace Integration.Bimplus.AttributeConfigurations
{
	public static class BimplusAttributeConfigurationTypes
	{
		public const string Room = "bimplus-room";
	}
}
