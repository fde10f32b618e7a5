using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM.Relations;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>An attribute whose value is the related item of a relation, whatever its type.</summary>
    public interface IDbRelationAttributeDefinition
    {
        IRelatedItemDefinition Relation { get; }
    }

    /// <summary>
    /// An attribute whose value is the related item of a relation; it is stored in the
    /// relation's foreign key attributes.
    /// </summary>
    public class DbRelationAttributeDefinition<TDbItem> : AttributeDefinition,
        IGetValueThroughDefinition, ISetValueThroughDefinition, IHasDependentDbAttributeDefinitions, IDbRelationAttributeDefinition
        where TDbItem : DbParametricItem
    {
        public DbRelationAttributeDefinition(IRelatedItemDefinition relation, FormattableString labelFormat, FormattableString attributeGroupFormat)
            : base(relation.PublicRelationAlias)
        {
            Relation = relation;
            LabelFormat = labelFormat;
            AttributeGroupFormat = attributeGroupFormat;
        }

        public IRelatedItemDefinition Relation { get; }

        public IEnumerable<DbAttributeDefinition> DependentDefinitions => Relation.ForeignKeyDefinitions;

        public object GetValue(DbParametricItem forItem)
        {
            return Relation.GetRelatedObject(forItem) as TDbItem;
        }

        public bool IsLoaded(DbParametricItem forItem)
        {
            return Relation.ForeignKeyDefinitions.All(forItem.HasAttribute);
        }

        /// <summary>
        /// Sets the related item (its key goes to the foreign keys).
        /// </summary>
        public void SetValue(object value, DbParametricItem forItem)
        {
            var related = value as TDbItem;
            if (Relation is IExtraRelatedItemDefinition extra)
                extra.SetRelatedObject(forItem, related);
            else
                Relation.PropertyInfo?.SetValue(forItem, related);

            var foreignKeys = Relation.ForeignKeyDefinitions.ToList();
            for (var i = 0; i < foreignKeys.Count && i < Relation.ReferencedKeyDefinitions.Count; i++)
                forItem.SetValue(foreignKeys[i], related?.GetValue(Relation.ReferencedKeyDefinitions[i]));
        }

        public override IEnumerable<DbAttributeDefinition> ToDbAttributes()
        {
            return Relation.ForeignKeyDefinitions.ToList();
        }
    }
}
