/*
 * Declares one parameterless method that returns an occurrence attribute configuration.
 */
namespace Integration.Concepts.Configurations.Providers
{
	public interface IGetOccurrenceAttributeConfiguration
	{
		IAttributeConfiguration GetCurrentOccurrenceAttributeConfiguration();
	}
}
