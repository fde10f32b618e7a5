using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM.Relations
{
    /// <summary>
    /// A relation from an item to another item, joined in under <see cref="RelationAlias"/>.
    /// </summary>
    public interface IRelatedItemDefinitionBase
    {
        IRelatedItemDefinitionBase ParentRelatedDefinition { get; }

        Type RelatedItemType { get; }

        /// <summary>The attributes of the owning item that hold the relation's key.</summary>
        IReadOnlyCollection<DbAttributeDefinition> ForeignKeyDefinitions { get; }

        string RelationAlias { get; }

        string PublicRelationAlias { get; }

        /// <summary>
        /// The related item's attribute, read through this relation; null when it cannot be.
        /// </summary>
        WrappedDbAttributeDefinitionProxy WrapAttributeDefinition(DbAttributeDefinition definition);

        DbParametricItem GetRelatedObject(DbParametricItem forItem);

        DbParametricItem GetOrCreateRelatedObject(DbParametricItem forItem);

        /// <summary>Whether the item refers to a related item: the related item is set or its foreign key holds a value.</summary>
        bool HasRelatedObjectFor(DbParametricItem forItem) =>
            GetRelatedObject(forItem) != null || ForeignKeyDefinitions.Any(k => forItem.GetValue(k) is { } value && value != DBNull.Value);
    }

    /// <summary>
    /// A relation to one item that the owning item refers to by foreign key (BelongsTo), bound
    /// to a property of the owning item.
    /// </summary>
    public interface IRelatedItemDefinition : IRelatedItemDefinitionBase
    {
        PropertyInfo PropertyInfo { get; }

        /// <summary>The related item's key attributes, pairwise with the foreign keys.</summary>
        IReadOnlyList<DbValueAttributeDefinition> ReferencedKeyDefinitions { get; }

        /// <summary>Loaded with the item even when the caller does not include it.</summary>
        bool ForceAlwaysInclude { get; }

        /// <summary>The related item for a missing relation (null unless the mapper gives a default).</summary>
        DbParametricItem DefaultRelatedItem();

        /// <summary>The related items with the given key values, by key.</summary>
        IDictionary<object, DbParametricItem> LoadRelatedItems(IEnumerable<object> keys, Data.ISqlReadExecuter executer);
    }

    /// <summary>
    /// Builds a relation definition for a mapper.
    /// </summary>
    public interface IRelatedlItemDefinitionBuilder
    {
        IRelatedItemDefinition Build();
    }
}
