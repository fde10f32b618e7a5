/*
 * Declares one parameterless method that returns a system attribute configuration.
 */
namespace Integration.Concepts.Configurations.Providers
{
	public interface IGetSystemAttributeConfiguration
	{
		IAttributeConfiguration GetCurrentSystemAttributeConfiguration();
	}
}
