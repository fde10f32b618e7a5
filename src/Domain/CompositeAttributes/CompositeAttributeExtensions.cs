/*
 * Helpers that turn stored composite attributes into definitions for a property mapper and that
 * recognise such definitions.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;

namespace Domain.CompositeAttributes
{
	public static class CompositeAttributeExtensions
	{
		/// <summary>
		/// Matches only a type built directly from CompositeAttributeDefinition&lt;&gt;; a subclass
		/// of it would not match.
		/// </summary>
		public static bool IsComposite(this IAttributeDefinition definition)
		{
			return definition.GetType().IsGenericType
				&& definition.GetType().GetGenericTypeDefinition() == typeof(CompositeAttributeDefinition<>);
		}

		/// <summary>
		/// Passes each new definition to the caller's callback, for example a mapper's add method.
		/// </summary>
		public static void GetCompositeAttributesToPropertyMapper<TDbItem>(this IEnumerable<CompositeAttribute> compositeAttributes,
			IItemPropertyMapper<TDbItem> itemPropertyMapper, global::System.Action<CompositeAttributeDefinition<TDbItem>> addPropertyAction)
			where TDbItem : DbParametricItem
		{
			foreach (var compositeAttributeDefinition in compositeAttributes.GetCompositeAttributeDefinitions(itemPropertyMapper))
			{
				addPropertyAction(compositeAttributeDefinition);
			}
		}

		public static IEnumerable<CompositeAttributeDefinition<TDbItem>> GetCompositeAttributeDefinitions<TDbItem>(
			this IEnumerable<CompositeAttribute> compositeAttributes, IItemPropertyMapper<TDbItem> itemPropertyMapper)
			where TDbItem : DbParametricItem
		{
			// The result is deferred, so each enumeration creates new definition instances.
			return compositeAttributes.Select(compositeAttribute => CompositeAttributeDefinition.Create(itemPropertyMapper, compositeAttribute));
		}
	}
}
