using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Filter;

namespace Infrastructure.ORM
{
    /// <summary>
    /// Reads items of one type from the database. The fluent members (Filter, WithAttributes,
    /// SortBy, Including) give a new reader with the addition; Get runs the query.
    /// </summary>
    public interface IDbItemBuilder<TItem>
        where TItem : DbParametricItem
    {
        IDbItemMapper<TItem> Mapper { get; }

        IDbItemMapper<TItem> DbMapper { get; }

        /// <summary>Whether reads have the mapper's default filter (on unless turned off).</summary>
        bool UseMapperDefaultFilter { get; set; }

        IDbItemBuilder<TItem> Filter(DbFilter filter);

        IDbItemBuilder<TItem> Filter(Func<DbFilterBuilder<TItem>, DbFilterExpression<TItem>> buildFilter);

        /// <summary>Loads these attributes (and the keys) instead of the mapper's default ones.</summary>
        IDbItemBuilder<TItem> WithAttributes(IEnumerable<AttributeDefinition> attributes);

        IDbItemBuilder<TItem> WithAttributes(params AttributeDefinition[] attributes);

        /// <summary>Loads this attribute too.</summary>
        IDbItemBuilder<TItem> WithAttribute(AttributeDefinition attribute);

        IDbItemBuilder<TItem> SortBy<TProperty>(Expression<Func<TItem, TProperty>> property);

        IDbItemBuilder<TItem> SortBy(IEnumerable<OrderByAttribute> orderBy);

        /// <summary>Sorts by the attributes the descriptions name by string id; other names are left out.</summary>
        IDbItemBuilder<TItem> SortBy(OrderByCollection orderBy);

        /// <summary>The attributes read when the caller names none (the mapper's defaults).</summary>
        List<AttributeDefinition> GetDefaultAttributeDefinitions();

        /// <summary>Also loads the related item (or the collection) the property holds.</summary>
        IDbItemBuilder<TItem> Including<TProperty>(Expression<Func<TItem, TProperty>> relatedProperty);

        List<TItem> Get();

        Task<List<TItem>> GetAsync(CancellationToken cancellationToken = default);

        List<TItem> GetItems(DbFilter filter = null, IEnumerable<AttributeDefinition> attributes = null);

        /// <summary>The same read with the attributes named first.</summary>
        List<TItem> GetItems(IEnumerable<AttributeDefinition> attributes, DbFilter filter) => GetItems(filter, attributes);

        /// <summary>The item with the key value, or null.</summary>
        TItem GetItem(object id, IEnumerable<AttributeDefinition> attributes = null);

        Task<TItem> GetItemAsync(object id, IEnumerable<AttributeDefinition> attributes = null, CancellationToken cancellationToken = default);

        int GetCount(DbFilter filter = null);

        /// <summary>Reads the attributes of the items again; false when one is no longer there.</summary>
        bool Reload(TItem item, IEnumerable<AttributeDefinition> attributes = null);

        bool Reload(IEnumerable<TItem> items, IEnumerable<AttributeDefinition> attributes = null);

        /// <summary>
        /// Reads the attributes of the items again, of those the filter (if any) still reads; gives
        /// those items.
        /// </summary>
        List<TItem> Reload(IEnumerable<TItem> items, IEnumerable<AttributeDefinition> attributes, DbFilter filter);

        /// <summary>
        /// Reads again the database attributes the definitions stand for, of the items the filter
        /// (if any) still reads; gives those items.
        /// </summary>
        Task<List<TItem>> ReloadAsync(IEnumerable<TItem> items, IEnumerable<IAttributeDefinition> definitions, DbFilter filter, CancellationToken cancellationToken = default) =>
            Task.FromResult(Reload(items, definitions?.SelectMany(definition => definition.ToDbAttributes()).Distinct().Cast<AttributeDefinition>().ToList(), filter));

        /// <summary>Reads the items' default attributes again; gives those still there.</summary>
        Task<List<TItem>> RefreshAsync(IEnumerable<TItem> items, CancellationToken cancellationToken = default) =>
            Task.FromResult(Reload(items, null, null));
    }

    /// <summary>
    /// Gives the readers of the item types.
    /// </summary>
    public interface IDbItemBuilderFactory
    {
        IDbItemBuilder<TItem> Get<TItem>() where TItem : DbParametricItem, new();

        /// <summary>The reader of the item type (a <see cref="DbItemBuilder{TItem}"/>).</summary>
        DbItemBuilder Get(Type itemType);
    }
}
