using Domain;
using Domain.Services.Plugins.Article;
using Domain.Services.Plugins.Room.Config;
using Domain.Services.Plugins.Room.Systems;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.ConceptMapping;
using Infrastructure.Util.SqlEscape;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.IFC.Plugins;
using Integration.IFC.Plugins.Room;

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
