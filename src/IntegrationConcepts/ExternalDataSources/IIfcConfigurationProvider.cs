using Domain;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.Configurations.Providers;

namespace Integration.Concepts.ExternalDataSources
{
	/// <summary>
	/// Supplies the attribute configurations that map external attributes to database attributes
	/// for each element kind.
	/// </summary>
	public interface IIfcConfigurationProvider : IGetArticleAttributeConfiguration, IGetRoomAttributeConfiguration,
		IGetSystemAttributeConfiguration, IGetOccurrenceAttributeConfiguration
	{
		/// <summary>
		/// False, with the reason, when a configuration the user works with is not valid.
		/// </summary>
		bool IsAllCurrentAttributeConfigurationsValid(out string errorMessage);

		void InvalidateCachedAttributeConfigurations();
	}
}
