/*
 * Exposes the attribute configurations for articles, rooms and occurrences, each as an
 * IAttributeConfiguration.
 */
using Domain;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;

namespace Integration.Concepts
{
	public interface IAttributeConfigurationProvider
	{
		IAttributeConfiguration ArticleConfiguration { get; }
		IAttributeConfiguration RoomConfiguration { get; }
		IAttributeConfiguration OccurrenceConfiguration { get; }
	}
}
