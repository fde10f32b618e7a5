using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM.Property.Mapper
{
    /// <summary>
    /// The attributes of an item type, by id, whatever the type.
    /// </summary>
    public interface IItemPropertyMapper
    {
        /// <summary>
        /// The attribute with the string id, among the item's own attributes and those of its
        /// related mappers; throws when there is none.
        /// </summary>
        AttributeDefinition GetPropertyRecursiveById(string stringId);

        bool TryGetPropertyRecursiveById(string stringId, out AttributeDefinition definition);

        /// <summary>The item's own attributes.</summary>
        IEnumerable<AttributeDefinition> GetBaseProperties();

        /// <summary>The item's own attributes and those of the related mappers.</summary>
        IEnumerable<AttributeDefinition> GetAllProperties();
    }

    /// <summary>
    /// The attributes of an item type as the program offers them (lists, dialogs, exports): its
    /// own attributes and those of related items, read through their relations.
    /// </summary>
    public interface IItemPropertyMapper<TItem> : IItemPropertyMapper
        where TItem : DbParametricItem
    {
        IDbItemMapper<TItem> DbMapper { get; }

        /// <summary>
        /// The attribute bound to the property; a path through a relation (<c>x =&gt; x.Level.Name</c>)
        /// gives the related attribute read through that relation.
        /// </summary>
        AttributeDefinition GetProperty<TProperty>(Expression<Func<TItem, TProperty>> property);

        /// <summary>As <see cref="GetProperty{TProperty}"/>, as the database attribute.</summary>
        DbAttributeDefinition GetDbProperty<TProperty>(Expression<Func<TItem, TProperty>> property);

        /// <summary>
        /// The property mapper of the related item, whose attributes are read through the relation.
        /// </summary>
        IItemPropertyMapper<TRelated> GetRelatedMapper<TRelated>(Expression<Func<TItem, TRelated>> relation)
            where TRelated : DbParametricItem, new();

        /// <summary>
        /// The attribute whose value is the item's related item of the key value (an item stands
        /// for its key), kept in a map relation the mapper declares (e.g. the article's entry of a
        /// classification type).
        /// </summary>
        DbRelationAttributeDefinition<TRelated> GetExtraRelatedPropertyDefinition<TRelated>(object key)
            where TRelated : DbParametricItem, new();

        /// <summary>
        /// As <see cref="GetExtraRelatedPropertyDefinition{TRelated}"/>, for the map relation of
        /// <typeparamref name="TOwner"/>; a related mapper gives it read through its relation.
        /// </summary>
        DbRelationAttributeDefinition<TRelated> GetExtraRelatedPropertyDefinition<TOwner, TRelated>(object key)
            where TOwner : DbParametricItem
            where TRelated : DbParametricItem, new();
    }

    /// <summary>
    /// Gives the property mapper of each item type.
    /// </summary>
    public interface IItemPropertyMapperFactory
    {
        IItemPropertyMapper<TItem> Get<TItem>() where TItem : DbParametricItem;
    }

    /// <summary>
    /// A module that registers property mappers with the factory at start.
    /// </summary>
    public interface INeedToRegisterItemPropertyMappers
    {
        void RegisterWithItemPropertyMapperFactory(IItemPropertyMapperFactory factory);
    }
}
