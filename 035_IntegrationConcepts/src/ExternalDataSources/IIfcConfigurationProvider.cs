using Domain;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.ExternalDataSources.Articles;

namespace Integration.Concepts.ExternalDataSources
{
	/// <summary>
	/// Supplies the attribute configurations that map external attributes to database attributes
	/// for each element kind.
	/// </summary>
	public interface IIfcConfigurationProvider
	{
		/// <summary>
		/// Its key attribute definition is what article matching filters on.
		/// </summary>
		IHaveArticleConfiguration GetArticleConfiguration();
		IAttributeConfiguration GetRoomConfiguration();
		IAttributeConfiguration GetSystemConfiguration();
		IAttributeConfiguration GetOccurrenceConfiguration();
	}
}
