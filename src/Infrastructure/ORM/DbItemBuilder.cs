using Infrastructure.Helpers;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Relations;

namespace Infrastructure.ORM
{
    /// <summary>
    /// A reader of items of one type, when the type is only known at run time.
    /// </summary>
    public abstract class DbItemBuilder
    {
        public abstract Type ItemType { get; }
    }

    /// <summary>
    /// Reads items of one type: builds the SELECT with <see cref="QueryBuilder"/> (the item's
    /// relation under its own name, related relations LEFT JOINed, the filter, the order), runs it
    /// through the executer and turns each row into an item. Related items asked for with
    /// Including (or always loaded) and the item's collections are read afterwards.
    /// </summary>
    public class DbItemBuilder<TItem> : DbItemBuilder, IDbItemBuilder<TItem>
        where TItem : DbParametricItem
    {
        private readonly ISqlReadExecuter executer;
        private DbFilter filter = DbFilter.Empty;
        private List<AttributeDefinition> attributes;
        private List<OrderByAttribute> orderBy = new List<OrderByAttribute>();
        private List<string> includedProperties = new List<string>();

        /// <summary>
        /// A relation to the item that owns the items read (set by a HasMany): the owner fills it,
        /// so it is not loaded, which would read the owner and its items again without end.
        /// </summary>
        internal IRelatedItemDefinition SetByOwner { get; set; }

        public DbItemBuilder(IDbItemMapper<TItem> mapper, ISqlReadExecuter executer)
        {
            Mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            this.executer = executer ?? throw new ArgumentNullException(nameof(executer));
            UseMapperDefaultFilter = true;
        }

        /// <summary>A reader over the mapper and executer the legacy code names itself.</summary>
        public static DbItemBuilder<TItem> CreateLegacy(IDbItemMapper<TItem> mapper, ISqlReadExecuter executer)
        {
            return new DbItemBuilder<TItem>(mapper, executer);
        }

        public IDbItemMapper<TItem> Mapper { get; }

        public override Type ItemType => typeof(TItem);

        public IDbItemMapper<TItem> DbMapper => Mapper;

        public bool UseMapperDefaultFilter { get; set; }

        public IDbItemBuilder<TItem> Filter(DbFilter additionalFilter)
        {
            var copy = Copy();
            copy.filter = DbFilter.And(filter, additionalFilter);
            return copy;
        }

        public IDbItemBuilder<TItem> Filter(Func<DbFilterBuilder<TItem>, DbFilterExpression<TItem>> buildFilter)
        {
            return Filter(buildFilter(new DbFilterBuilder<TItem>()).ToFilter());
        }

        public IDbItemBuilder<TItem> WithAttributes(IEnumerable<AttributeDefinition> attributesToLoad)
        {
            var copy = Copy();
            copy.attributes = (attributes ?? new List<AttributeDefinition>()).Concat(attributesToLoad).Distinct().ToList();
            return copy;
        }

        public IDbItemBuilder<TItem> WithAttributes(params AttributeDefinition[] attributesToLoad)
        {
            return WithAttributes((IEnumerable<AttributeDefinition>)attributesToLoad);
        }

        public IDbItemBuilder<TItem> WithAttribute(AttributeDefinition attribute)
        {
            return WithAttributes(new[] { attribute });
        }

        public IDbItemBuilder<TItem> SortBy<TProperty>(Expression<Func<TItem, TProperty>> property)
        {
            return SortBy(new[] { new OrderByAttribute(Mapper.GetPropertyPath(property), OrderByDirection.Ascending) });
        }

        public IDbItemBuilder<TItem> SortBy(IEnumerable<OrderByAttribute> order)
        {
            var copy = Copy();
            copy.orderBy = orderBy.Concat(order).ToList();
            return copy;
        }

        public IDbItemBuilder<TItem> SortBy(OrderByCollection order)
        {
            return SortBy((order ?? new OrderByCollection())
                .Select(o => new { Definition = Mapper.GetAttributeDefinition(o.AttributeId) as DbAttributeDefinition, o.Direction })
                .Where(o => o.Definition != null)
                .Select(o => new OrderByAttribute(o.Definition, o.Direction)));
        }

        public List<AttributeDefinition> GetDefaultAttributeDefinitions()
        {
            return Mapper.DefaultAttributes.Cast<AttributeDefinition>().ToList();
        }

        public IDbItemBuilder<TItem> Including<TProperty>(Expression<Func<TItem, TProperty>> relatedProperty)
        {
            var copy = Copy();
            copy.includedProperties = includedProperties.Append(ReflectionHelper.GetPropertyInfo(relatedProperty).Name).ToList();
            return copy;
        }

        /// <summary>
        /// A reader that loads the attribute (one the mapper does not declare, e.g. a count) along
        /// with the mapper's default attributes, or along with the attributes asked for.
        /// </summary>
        public DbItemBuilder<TItem> WithRuntimeAttribute(AttributeDefinition attribute)
        {
            var copy = Copy();
            copy.attributes = (attributes ?? GetDefaultAttributeDefinitions()).Append(attribute).Distinct().ToList();
            return copy;
        }

        public List<TItem> Get() => Read(filter, attributes);

        public Task<List<TItem>> GetAsync(CancellationToken cancellationToken = default) => ReadAsync(filter, attributes, cancellationToken);

        public List<TItem> GetItems(DbFilter itemFilter = null, IEnumerable<AttributeDefinition> attributesToLoad = null)
        {
            return Read(DbFilter.And(filter, itemFilter), attributesToLoad?.ToList() ?? attributes);
        }

        /// <summary>
        /// The items of the filter with the attributes (and those the reader loads anyway), in the
        /// order given.
        /// </summary>
        public List<TItem> GetItems(IEnumerable<AttributeDefinition> attributesToLoad, DbFilter itemFilter, OrderByCollection sortBy = null)
        {
            var reader = sortBy == null ? this : (DbItemBuilder<TItem>)SortBy(sortBy);
            return reader.Read(DbFilter.And(filter, itemFilter), (attributes ?? new List<AttributeDefinition>()).Concat(attributesToLoad).Distinct().ToList());
        }

        public TItem GetItem(object id, IEnumerable<AttributeDefinition> attributesToLoad = null)
        {
            return GetItems(KeyFilter(id), attributesToLoad).FirstOrDefault();
        }

        public async Task<TItem> GetItemAsync(object id, IEnumerable<AttributeDefinition> attributesToLoad = null, CancellationToken cancellationToken = default)
        {
            var items = await ReadAsync(DbFilter.And(filter, KeyFilter(id)), attributesToLoad?.ToList() ?? attributes, cancellationToken).ConfigureAwait(false);
            return items.FirstOrDefault();
        }

        public int GetCount(DbFilter countFilter = null)
        {
            var query = BuildQuery(DbFilter.And(filter, countFilter), Mapper.GetKeys().Cast<AttributeDefinition>().ToList(), new List<OrderByAttribute>(), out var parameters);
            var count = executer.ExecuteScalar($"SELECT COUNT(*) FROM ({query.Query}) AS counted", parameters);
            return count == null || count == DBNull.Value ? 0 : Convert.ToInt32(count, System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool Reload(TItem item, IEnumerable<AttributeDefinition> attributesToLoad = null)
        {
            return Reload(new[] { item }, attributesToLoad);
        }

        public bool Reload(IEnumerable<TItem> items, IEnumerable<AttributeDefinition> attributesToLoad = null)
        {
            var key = SingleKey();
            var itemList = items.ToList();
            var loaded = GetItems(DbFilter.In(key, itemList.Select(i => i.GetValue(key)).ToList()), attributesToLoad)
                .ToDictionary(i => DbItemBuilderHelper.NormalizeKey(i.GetValue(key)));

            var allFound = true;
            foreach (var item in itemList)
            {
                if (!loaded.TryGetValue(DbItemBuilderHelper.NormalizeKey(item.GetValue(key)), out var fresh))
                {
                    allFound = false;
                    continue;
                }

                foreach (var attribute in fresh.Attributes)
                {
                    var target = item.GetOrCreateAttribute(attribute.Definition);
                    target.LoadValue(attribute.Value);
                    item.ApplyToBoundProperty(target);
                }

                // The related items read with the fresh copy (Including, or always loaded) go to the item too.
                foreach (var relation in RelationsToLoad().Where(r => r.PropertyInfo != null && r.PropertyInfo.CanWrite && r != SetByOwner))
                    relation.PropertyInfo.SetValue(item, relation.PropertyInfo.GetValue(fresh));
            }

            return allFound;
        }

        public List<TItem> Reload(IEnumerable<TItem> items, IEnumerable<AttributeDefinition> attributesToLoad, DbFilter filter)
        {
            var key = SingleKey();
            var itemList = items.ToList();
            var read = GetItems(DbFilter.And(DbFilter.In(key, itemList.Select(i => i.GetValue(key)).ToList()), filter), new AttributeDefinition[] { key })
                .Select(i => DbItemBuilderHelper.NormalizeKey(i.GetValue(key)))
                .ToHashSet();
            var reloaded = itemList.Where(i => read.Contains(DbItemBuilderHelper.NormalizeKey(i.GetValue(key)))).ToList();
            Reload(reloaded, attributesToLoad);
            return reloaded;
        }

        private List<TItem> Read(DbFilter readFilter, List<AttributeDefinition> attributesToLoad)
        {
            var query = BuildQuery(readFilter, attributesToLoad, orderBy, out var parameters);
            var items = new List<TItem>();
            var success = executer.ExecuteToReader(query.Query, reader => ReadRows(reader, query, items), parameters);
            if (!success)
                return new List<TItem>();

            LoadRelations(items);
            LoadExtraRelations(items, attributesToLoad);
            LoadCustomAttributes(items, attributesToLoad);
            return items;
        }

        private async Task<List<TItem>> ReadAsync(DbFilter readFilter, List<AttributeDefinition> attributesToLoad, CancellationToken cancellationToken)
        {
            var query = BuildQuery(readFilter, attributesToLoad, orderBy, out var parameters);
            var items = new List<TItem>();
            var success = await executer.ExecuteToReaderAsync(query.Query, reader =>
            {
                ReadRows(reader, query, items);
                return Task.CompletedTask;
            }, parameters, cancellationToken).ConfigureAwait(false);
            if (!success)
                return new List<TItem>();

            LoadRelations(items);
            LoadExtraRelations(items, attributesToLoad);
            LoadCustomAttributes(items, attributesToLoad);
            return items;
        }

        private LoadQuery BuildQuery(DbFilter readFilter, List<AttributeDefinition> attributesToLoad, List<OrderByAttribute> order, out ParamDictionary parameters)
        {
            var keys = Mapper.GetKeys().ToList();
            var definitions = attributesToLoad == null
                ? Mapper.DefaultAttributes.ToList()
                : keys.Concat(DbItemBuilderHelper.ToDbAttributes(attributesToLoad)).Distinct().ToList();

            // Foreign keys of relations to be loaded are read too.
            foreach (var relation in RelationsToLoad())
                definitions.AddRange(relation.ForeignKeyDefinitions.Where(k => !definitions.Contains(k)));

            var effectiveFilter = UseMapperDefaultFilter ? DbFilter.And(Mapper.DefaultFilter, readFilter) : readFilter;
            var whereParams = new Dictionary<string, object>(StringComparer.Ordinal);
            var fromPart = Mapper.ReadRelationName == Mapper.RelationName
                ? $"FROM {Mapper.ReadRelationName}"
                : $"FROM {Mapper.ReadRelationName} {Mapper.RelationName}";
            var builder = new QueryBuilder(definitions, effectiveFilter, fromPart, null, order, keys, 0, 0, false, whereParams);

            parameters = new ParamDictionary(whereParams);
            return new LoadQuery(builder, definitions);
        }

        private void ReadRows(DbDataReader reader, LoadQuery query, List<TItem> items)
        {
            var ordinals = query.Definitions
                .Select(d => (definition: d, ordinal: reader.GetOrdinal(query.Builder.AttributeAliases[d.SelectAs])))
                .ToList();

            while (reader.Read())
            {
                var item = Mapper.CreateItem();
                foreach (var (definition, ordinal) in ordinals)
                {
                    var value = reader.IsDBNull(ordinal) ? null : reader.GetValue(ordinal);
                    if (definition is WrappedDbAttributeDefinitionProxy proxy)
                    {
                        if (value != null || !(proxy.RelatedItemDefinition is IRelatedItemDefinition))
                            proxy.LoadPersistedValueThrough(value, item);
                        continue;
                    }

                    var attribute = item.GetOrCreateAttribute(definition);
                    if (!attribute.LoadValue(value))
                        throw new OrmException($"The value '{value}' of {Mapper.RelationName}.{definition.StringId} does not fit {typeof(TItem).Name}.");

                    item.ApplyToBoundProperty(attribute);
                }

                item.IsNew = false;
                items.Add(item);
            }
        }

        private void LoadRelations(List<TItem> items)
        {
            if (items.Count == 0)
                return;

            foreach (var relation in RelationsToLoad())
            {
                if (relation.PropertyInfo == null || !relation.PropertyInfo.CanWrite || relation == SetByOwner)
                    continue;

                var foreignKey = relation.ForeignKeyDefinitions.First();
                var related = relation.LoadRelatedItems(items.Select(i => i.GetValue(foreignKey)), executer);
                foreach (var item in items)
                {
                    var key = item.GetValue(foreignKey);
                    related.TryGetValue(key == null ? string.Empty : DbItemBuilderHelper.NormalizeKey(key), out var relatedItem);
                    relation.PropertyInfo.SetValue(item, relatedItem ?? relation.DefaultRelatedItem());
                }
            }

            foreach (var collection in Mapper.HasManyDefinitions)
                collection.LoadInto(items, executer);
        }

        /// <summary>
        /// The related items of the relations whose attribute was asked for and that the item
        /// keeps without a property (see <see cref="IExtraRelatedItemDefinition"/>).
        /// </summary>
        private void LoadExtraRelations(List<TItem> items, List<AttributeDefinition> attributesToLoad)
        {
            if (items.Count == 0 || attributesToLoad == null)
                return;

            foreach (var relation in attributesToLoad.OfType<IDbRelationAttributeDefinition>().Select(a => a.Relation).OfType<IExtraRelatedItemDefinition>().Distinct())
                relation.LoadInto(items, executer);
        }

        /// <summary>
        /// The attributes the mapper's custom attribute handlers add to the type (see
        /// <see cref="ICustomAttributeHandler"/>); ask for them with WithAttributes.
        /// </summary>
        public List<AttributeDefinition> GetCustomAttributeDefinitions()
        {
            return CustomAttributeHandlers().SelectMany(h => h.GetAttributeDefinitions()).ToList();
        }

        private void LoadCustomAttributes(List<TItem> items, List<AttributeDefinition> attributesToLoad)
        {
            if (items.Count == 0 || attributesToLoad == null || attributesToLoad.All(a => a is DbAttributeDefinition))
                return;

            foreach (var handler in CustomAttributeHandlers())
                handler.Load(items, attributesToLoad);
        }

        private IEnumerable<ICustomAttributeHandler> CustomAttributeHandlers()
        {
            if (!(Mapper is DbItemMapper<TItem> mapper))
                return Enumerable.Empty<ICustomAttributeHandler>();

            var builderFactory = new ExecuterItemBuilderFactory(executer);
            return mapper.CustomAttributeHandlerTypes
                .Select(t => (ICustomAttributeHandler)Activator.CreateInstance(t, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { builderFactory }, null))
                .ToList();
        }

        /// <summary>The readers a custom attribute handler reads with: over this reader's executer.</summary>
        private sealed class ExecuterItemBuilderFactory : IDbItemBuilderFactory
        {
            private readonly ISqlReadExecuter executer;

            public ExecuterItemBuilderFactory(ISqlReadExecuter executer)
            {
                this.executer = executer;
            }

            public IDbItemBuilder<T> Get<T>() where T : DbParametricItem, new()
            {
                return new DbItemBuilder<T>(DbItemMapperFactory.Instance.Get<T>(), executer);
            }

            public DbItemBuilder Get(Type itemType)
            {
                var builderType = typeof(DbItemBuilder<>).MakeGenericType(itemType);
                return (DbItemBuilder)Activator.CreateInstance(builderType, DbItemMapperFactory.Instance.Get(itemType), executer);
            }
        }

        private IEnumerable<IRelatedItemDefinition> RelationsToLoad()
        {
            return Mapper.RelatedItemDefinitions.Where(r => r.ForceAlwaysInclude || (r.PropertyInfo != null && includedProperties.Contains(r.PropertyInfo.Name)));
        }

        private DbFilter KeyFilter(object id)
        {
            return new DbFilter(new DbFilterAttribute(SingleKey(), id));
        }

        private DbAttributeDefinition SingleKey()
        {
            var keys = Mapper.GetKeys().ToList();
            if (keys.Count != 1)
                throw new OrmException($"{typeof(TItem).Name} has {keys.Count} key attributes; reading by key needs one.");

            return keys[0];
        }

        private DbItemBuilder<TItem> Copy()
        {
            return new DbItemBuilder<TItem>(Mapper, executer)
            {
                UseMapperDefaultFilter = UseMapperDefaultFilter,
                filter = filter,
                attributes = attributes,
                orderBy = orderBy,
                includedProperties = includedProperties,
            };
        }

        private sealed class LoadQuery
        {
            public LoadQuery(QueryBuilder builder, List<DbAttributeDefinition> definitions)
            {
                Builder = builder;
                Definitions = definitions;
            }

            public QueryBuilder Builder { get; }

            public List<DbAttributeDefinition> Definitions { get; }

            public string Query => Builder.Query;
        }
    }
}
