/*
 * Turns a stored CompositeAttribute into a read-only string attribute whose value comes from
 * formatting the values of other attributes into its Picture. The real function attribute is built
 * lazily, on the first use of DependentDefinitions, ToDbAttributes or GetValue. Its column ids are
 * therefore resolved against the property mapper at that point, not at construction. The database
 * attributes it depends on are exposed so that callers can load them before asking for a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;
using Languages;

namespace Domain.CompositeAttributes
{
	public static class CompositeAttributeDefinition
	{
		/// <summary>
		/// Generic factory that lets the type argument be inferred from the mapper.
		/// </summary>
		public static CompositeAttributeDefinition<TDbItem> Create<TDbItem>(IItemPropertyMapper<TDbItem> mapper, CompositeAttribute compositeAttribute) where TDbItem : DbParametricItem
		{
			return new CompositeAttributeDefinition<TDbItem>(mapper, compositeAttribute);
		}
	}

	public class CompositeAttributeDefinition<TDbItem> : AttributeDefinition, IHasDependentDbAttributeDefinitions,
		IGetValueThroughDefinition where TDbItem : DbParametricItem
	{
		/// <summary>
		/// Built on first access; that lazy build also catches recursion between composites.
		/// </summary>
		private readonly Lazy<FunctionAttributeDefinition<TDbItem, string>> functionalAttribute;

		public CompositeAttributeDefinition(IItemPropertyMapper mapper, 
			CompositeAttribute compositeAttribute) : base($"composite_{compositeAttribute.Id}")
		{
			this.IsReadOnly = true;
			this.LabelFormat = compositeAttribute.Name.ToFormattableOrEmpty();
			this.AttributeType = AttributeType.CreateFromSystemType<string>();
			this.HelpTextFormat = compositeAttribute.Tooltip.ToFormattableOrEmpty();
			this.AttributeGroupFormat = compositeAttribute.GroupName.ToFormattableOrEmpty();
			this.CompositeAttribute = compositeAttribute;

			this.functionalAttribute = new Lazy<FunctionAttributeDefinition<TDbItem, string>>(() =>
				BuildCompositeAttribute(this.StringId, mapper, compositeAttribute));
		}

		public CompositeAttribute CompositeAttribute { get; }

		/// <summary>
		/// Reading this runs the lazy build.
		/// </summary>
		public override IEnumerable<DbAttributeDefinition> ToDbAttributes()
		{
			return this.DependentDefinitions.AsList();
		}

		public IEnumerable<DbAttributeDefinition> DependentDefinitions => this.functionalAttribute.Value.DependentDefinitions;

		/// <summary>
		/// Columns that cannot all be resolved give a localized error text as the value instead of
		/// throwing.
		/// </summary>
		private static FunctionAttributeDefinition<TDbItem, string> BuildCompositeAttribute(string stringId, IItemPropertyMapper itemPropertyMapper, CompositeAttribute compositeAttribute)
		{
			Func<TDbItem, string> getValueFunction;
			var columnsAttributes = new List<AttributeDefinition>();
			if (compositeAttribute.Columns.All(c => itemPropertyMapper.TryGetPropertyRecursiveById(c, out var _)))
			{
				columnsAttributes = compositeAttribute.Columns.Select(c => itemPropertyMapper.GetPropertyRecursiveById(c)).ToList();

				List<AttributeDefinition> attributeDefinitionsCopy = columnsAttributes;
				getValueFunction = item =>
				{
					var values = attributeDefinitionsCopy.Select(d => item.GetValue(d)).ToArray();
					// Counts a value as present if it is a non-empty string or any non-null
					// non-string. For values null and "", it returns an empty string and skips
					// formatting.
					if (!values.Any(v => v is string && !string.IsNullOrEmpty((string) v) || !(v is string) && v != null))
					{
						return string.Empty;
					}

					try
					{
						// With Picture "{0}-{1}" and values "A" and 5, the result is "A-5". A
						// picture that refers to {2} when there are only two columns throws a
						// FormatException, and its message becomes the displayed value.
						return string.Format(compositeAttribute.Picture, values).UrlEncodeIfValidUri();
					}
					catch (Exception e)
					{
						return e.Message;
					}
				};
			}
			else
			{
				getValueFunction = _ => Language.GetLang("LANG_ERROR_UNABLE_TO_FIND_DEPENDENT_ATTRIBUTE");
			}

			IEnumerable<AttributeDefinition> allDefinitions;
			try
			{
				// Keeps the direct database columns and adds the database dependencies of nested
				// composites; Union drops duplicates. A nested composite that reaches back to this
				// one makes Lazy throw InvalidOperationException, which is caught below.
				allDefinitions = columnsAttributes.OfType<DbAttributeDefinition>().Union(columnsAttributes.OfType<IHasDependentDbAttributeDefinitions>().SelectMany(dep => dep.DependentDefinitions)).ToList();
			}
			catch (InvalidOperationException)
			{
				// Replaces any value function chosen above, so a circular composite always shows
				// the error text.
				getValueFunction = _ => Language.GetLang("LANG_ERROR_UNABLE_TO_GET_DEPENDENT_ATTRIBUTE_CIRCULAR_REFERENCE");
				allDefinitions = Enumerable.Empty<AttributeDefinition>();
			}

			var attributeDefinition = new FunctionAttributeDefinition<TDbItem, string>(
				stringId,
				compositeAttribute.Name.ToFormattableOrEmpty(),
				getValueFunction,
				allDefinitions);
			
			return attributeDefinition;
		}

		public object GetValue(DbParametricItem forItem)
		{
			// Throws InvalidCastException if forItem is not a TDbItem.
			var dbParametricItem = (TDbItem) forItem;
			return this.functionalAttribute.Value.GetValue(dbParametricItem);
		}

		public bool IsLoaded(DbParametricItem forItem)
		{
			// True when every dependent database attribute is present on the item; with no
			// dependents it is true.
			return this.DependentDefinitions.All(forItem.HasAttribute);
		}
	}
}
