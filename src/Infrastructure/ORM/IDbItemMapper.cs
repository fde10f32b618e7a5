using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Relations;

namespace Infrastructure.ORM
{
    /// <summary>
    /// How the items of one type are stored: the relation (table) they are written to and read
    /// from, their attributes, keys and relations to other items.
    /// </summary>
    public interface IDbItemMapper
    {
        Type ItemType { get; }

        /// <summary>The table written to; also the alias the item's own columns are read under.</summary>
        string RelationName { get; }

        /// <summary>The table or view read from.</summary>
        string ReadRelationName { get; }

        /// <summary>All database attributes of the item.</summary>
        IEnumerable<DbAttributeDefinition> ValueAttributes { get; }

        /// <summary>The attributes loaded when the caller names none.</summary>
        IEnumerable<DbAttributeDefinition> DefaultAttributes { get; }

        /// <summary>All attributes, the database attributes and the others.</summary>
        IEnumerable<AttributeDefinition> AllAttributes { get; }

        IEnumerable<IRelatedItemDefinition> RelatedItemDefinitions { get; }

        IEnumerable<IHasManyDefinition> HasManyDefinitions { get; }

        /// <summary>The condition every read of the items has, unless the reader turns it off.</summary>
        DbFilter DefaultFilter { get; }

        IEnumerable<DbAttributeDefinition> GetKeys();

        AttributeDefinition GetAttributeDefinition(string stringId);

        /// <summary>
        /// The database attribute bound to the named property (for a relation: its foreign key).
        /// </summary>
        DbAttributeDefinition GetPropertyByName(string propertyName);

        DbParametricItem CreateItem();
    }

    public interface IDbItemMapper<TItem> : IDbItemMapper
        where TItem : DbParametricItem
    {
        /// <summary>
        /// The database attribute bound to the property (for a relation: its foreign key).
        /// </summary>
        DbAttributeDefinition GetProperty<TProperty>(Expression<Func<TItem, TProperty>> property);

        /// <summary>
        /// As <see cref="GetProperty{TProperty}"/>, and a path through a relation
        /// (<c>x =&gt; x.Room.Name</c>) gives the related attribute read through that relation.
        /// </summary>
        DbAttributeDefinition GetPropertyPath<TProperty>(Expression<Func<TItem, TProperty>> property);

        IRelatedItemDefinition GetRelation<TProperty>(Expression<Func<TItem, TProperty>> property);

        /// <summary>
        /// A copy of a value attribute that the caller may change; null for other attributes.
        /// </summary>
        DbAttributeDefinition CloneValueAttribute(DbAttributeDefinition definition);

        new TItem CreateItem();
    }
}
