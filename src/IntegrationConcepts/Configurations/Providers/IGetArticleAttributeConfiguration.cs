/*
 * Declares one parameterless method that returns an article attribute configuration.
 */
namespace Integration.Concepts.Configurations.Providers
{
	public interface IGetArticleAttributeConfiguration
	{
		IAttributeConfiguration GetCurrentArticleAttributeConfiguration();
	}
}
