/*
 * Builds the search columns for MidafenSystemOrComponent. It first looks up the mapped attributes
 * number and contract_no by string id. It then appends a project options attribute whose choices
 * come from the item cache.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.SearchColumns;
using Languages;
using Domain;

namespace Desktop.Reports.CustomSources.Midafen
{
	class MidafenSearchAttributeBuilder : SearchAttributeBuilderBase<MidafenSystemOrComponent>
	{
		readonly IItemCache itemCache;

		public MidafenSearchAttributeBuilder(IItemPropertyMapperFactory propertyMapperFactory, IItemCache itemCache) : base(propertyMapperFactory)
		{
			this.itemCache = itemCache;
		}

		public override IEnumerable<IAttributeDescriptor> GetSearchColumnDescriptors()
		{
			var descriptorBuilder = CreateAttributeDescriptor();
			// ToList produces a mutable list, so the project attribute can be appended after
			// number and contract_no, which keeps that order.
			var searchColumns = new[] { "number", "contract_no" }.Select(d => descriptorBuilder.GetAttributeDescriptorByStringId(d)).IgnoreNulls().ToList();

			// The choices are every ProjectEntity the cache holds when this is called, displayed
			// by Name. The attribute goes through the ProjectEntity relation.
			var projectAttr = AddOptionsAttribute(PropertyMapper.GetPropertyForRelation(x => x.ProjectEntity), Languages.Language.Get("LANG_PROJECT"), Languages.Language.Get("LANG_MIDAFEN_SHORT"), values: itemCache.Items<ProjectEntity>().AsList(), displayProperty: a => a.Name);
			searchColumns.Add(projectAttr);
			return searchColumns;
		}
	}
}
