/*
 * Lets an item report how it matches an external item that carries a category.
 */
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Integration.Concepts
{
	public interface ICanMatchToItemWithCategory
	{
		ConfigMatchType IsMatch(IHaveCategory externalItem);
	}
}
