using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Property.Model;

namespace Desktop.Common.DisplayProperties
{
    public static class DisplayableAttributeDefinitionExtensions
    {
        public static IDisplayableAttributeDefinition AsDisplayableAttributeDefinition(this AttributeDefinition definition)
        {
            return definition;
        }

        /// <summary>
        /// The relation as a combo box of <paramref name="options"/> (with an empty choice first
        /// when <paramref name="includeEmptyValue"/>), labelled and grouped like the relation's
        /// own attribute.
        /// </summary>
        public static DisplayableRelationOptionsAttributeDefinition<TItem, TRelated> GetRelationAsComboBox<TItem, TRelated>(
            this IItemPropertyMapper<TItem> mapper,
            Expression<Func<TItem, TRelated>> relation,
            Expression<Func<TRelated, string>> displayMember,
            IEnumerable<TRelated> options,
            bool includeEmptyValue)
            where TItem : DbParametricItem
            where TRelated : DbParametricItem
        {
            var relationAttribute = mapper.GetProperty(relation);
            // The empty choice is set before the options, as the options setter reads it.
            return new DisplayableRelationOptionsAttributeDefinition<TItem, TRelated>(
                mapper.DbMapper.GetRelation(relation), relationAttribute.LabelFormat, relationAttribute.AttributeGroupFormat, displayMember)
            {
                IsReadOnly = relationAttribute.IsReadOnly,
                IncludeEmptyValueChoice = includeEmptyValue,
                Options = options.AsList()
            };
        }
    }
}
