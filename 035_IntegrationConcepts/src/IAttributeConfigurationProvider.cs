using Domain;
using Domain.Services.Plugins.Room.Config;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.ConceptMapping;
using Infrastructure.ORM.Queries;
using Infrastructure.Util.SqlEscape;
using Integration.IFC.Plugins.Article;
using Integration.IFC.Plugins.Occurrence;
using Integration.IFC.Plugins.Room;

namespace Integration.Concepts
{
	/// <summary>
	/// Exposes the attribute configuration used to match each kind of element.
	/// </summary>
	public interface IAttributeConfigurationProvider
	{
		IAttributeConfiguration ArticleConfiguration { get; }
		IAttributeConfiguration RoomConfiguration { get; }
		IAttributeConfiguration OccurrenceConfiguration { get; }
	}
}
