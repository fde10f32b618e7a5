using System;
using System.Linq.Expressions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Relations;

namespace Desktop.Common.DisplayProperties
{
    /// <summary>
    /// A relation shown as a combo box of the given options, each shown by its display member.
    /// </summary>
    public class DisplayableRelationOptionsAttributeDefinition<TItem, TRelated> : DbRelationOptionsAttributeDefinition<TItem, TRelated>
        where TItem : DbParametricItem
        where TRelated : DbParametricItem
    {
        public DisplayableRelationOptionsAttributeDefinition(IRelatedItemDefinition relation, FormattableString labelFormat, FormattableString attributeGroupFormat, Expression<Func<TRelated, string>> displayMember)
            : base(relation, labelFormat, attributeGroupFormat)
        {
            DisplayMemberPath = MemberPath.Of(displayMember);
        }

        public string DisplayMemberPath { get; }
    }
}
