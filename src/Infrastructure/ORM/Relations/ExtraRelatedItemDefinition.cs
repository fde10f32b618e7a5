using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Infrastructure.Data;
using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM.Relations
{
    /// <summary>
    /// A relation an item has to at most one related item per key value, kept in a map relation
    /// (<c>map(owner_column, key_column, related_column)</c>, e.g. an article's entry of one
    /// classification type in article_classification). The mapper declares it once; each key
    /// value gives its own relation (<see cref="Get"/>).
    /// </summary>
    public interface IExtraRelatedItemsDefinition
    {
        Type RelatedItemType { get; }

        /// <summary>The relation for the key value (an item stands for its key).</summary>
        IExtraRelatedItemDefinition Get(object key);
    }

    /// <summary>
    /// The relation of an item to its related item of one key value. The related item has no
    /// property of the item: it is kept with the item (as a contained item) when read or set.
    /// </summary>
    public interface IExtraRelatedItemDefinition : IRelatedItemDefinition
    {
        /// <summary>The attribute whose value is the related item.</summary>
        AttributeDefinition AttributeDefinition { get; }

        /// <summary>The same relation read through the owner's relation to the item.</summary>
        IExtraRelatedItemDefinition Through(IRelatedItemDefinition parent);

        void SetRelatedObject(DbParametricItem forItem, DbParametricItem related);

        /// <summary>Reads the related items of the loaded items and keeps each with its item.</summary>
        void LoadInto(IEnumerable<DbParametricItem> items, ISqlReadExecuter executer);
    }

    public sealed class ExtraRelatedItemsDefinition<TItem, TRelated> : IExtraRelatedItemsDefinition
        where TItem : DbParametricItem
        where TRelated : DbParametricItem, new()
    {
        private readonly string mapRelationName;
        private readonly string ownerColumn;
        private readonly string keyColumn;
        private readonly string relatedColumn;
        private readonly ConcurrentDictionary<object, IExtraRelatedItemDefinition> byKey = new ConcurrentDictionary<object, IExtraRelatedItemDefinition>();

        public ExtraRelatedItemsDefinition(string mapRelationName, string ownerColumn, string keyColumn, string relatedColumn)
        {
            this.mapRelationName = mapRelationName;
            this.ownerColumn = ownerColumn;
            this.keyColumn = keyColumn;
            this.relatedColumn = relatedColumn;
        }

        public Type RelatedItemType => typeof(TRelated);

        public IExtraRelatedItemDefinition Get(object key)
        {
            var keyValue = key is DbParametricItem keyItem ? keyItem.GetObjectId() : key;
            if (keyValue == null)
                throw new OrmException($"{typeof(TItem).Name} has no {mapRelationName} relation without a key value.");

            return byKey.GetOrAdd(DbItemBuilderHelper.NormalizeKey(keyValue), k => new ExtraRelatedItemDefinition<TRelated>(
                DbItemMapperFactory.Instance.Get<TItem>(), mapRelationName, ownerColumn, keyColumn, relatedColumn, k));
        }
    }

    public sealed class ExtraRelatedItemDefinition<TRelated> : IExtraRelatedItemDefinition
        where TRelated : DbParametricItem, new()
    {
        private readonly ExtraRelatedItemDefinition<TRelated> own;
        private readonly IRelatedItemDefinition parent;
        private readonly DbAttributeDefinition foreignKey;
        private readonly IDbItemMapper<TRelated> relatedMapper;
        private readonly ConcurrentDictionary<IRelatedItemDefinition, IExtraRelatedItemDefinition> throughParents = new ConcurrentDictionary<IRelatedItemDefinition, IExtraRelatedItemDefinition>();

        internal ExtraRelatedItemDefinition(IDbItemMapper ownerMapper, string mapRelationName, string ownerColumn, string keyColumn, string relatedColumn, object key)
        {
            own = this;
            relatedMapper = DbItemMapperFactory.Instance.Get<TRelated>();
            var ownerKey = ownerMapper.GetKeys().OfType<DbValueAttributeDefinition>().SingleOrDefault()
                           ?? throw new OrmException($"{ownerMapper.ItemType.Name} needs one key for its {mapRelationName} relation.");

            RelationAlias = Regex.Replace($"{ownerMapper.RelationName}_{mapRelationName}_{key}", "[^A-Za-z0-9_]", "_");
            var keyParameter = RelationAlias + "_key";
            foreignKey = new KeyAttributeDefinition(
                ownerMapper.RelationName,
                alias => $"SELECT m.{relatedColumn} FROM {mapRelationName} m WHERE m.{ownerColumn} = {ownerKey.GetSelectAttrib(alias)} AND m.{keyColumn} = :{keyParameter}",
                RelationAlias,
                new Dictionary<string, object> { { keyParameter, key } },
                new MapRowPersister(ownerKey, mapRelationName, ownerColumn, keyColumn, relatedColumn, key));
            ReferencedKeyDefinitions = relatedMapper.GetKeys().OfType<DbValueAttributeDefinition>().ToList();
            AttributeDefinition = new DbRelationAttributeDefinition<TRelated>(this, $"{typeof(TRelated).Name} {key}", $"{mapRelationName}");
        }

        private ExtraRelatedItemDefinition(ExtraRelatedItemDefinition<TRelated> own, IRelatedItemDefinition parent)
        {
            this.own = own;
            this.parent = parent;
            relatedMapper = own.relatedMapper;
            RelationAlias = parent.RelationAlias + "_" + own.RelationAlias;
            var wrapped = parent.WrapAttributeDefinition(own.foreignKey)
                          ?? throw new OrmException($"{own.RelationAlias} cannot be read through {parent.RelationAlias}.");
            foreignKey = new WrappedKeyAttributeDefinition((KeyAttributeDefinition)own.foreignKey, parent, wrapped.FromPart);
            ReferencedKeyDefinitions = own.ReferencedKeyDefinitions;
            AttributeDefinition = new DbRelationAttributeDefinition<TRelated>(this, own.AttributeDefinition.LabelFormat, own.AttributeDefinition.AttributeGroupFormat);
        }

        public AttributeDefinition AttributeDefinition { get; }

        public IRelatedItemDefinitionBase ParentRelatedDefinition => parent;

        public Type RelatedItemType => typeof(TRelated);

        public IReadOnlyCollection<DbAttributeDefinition> ForeignKeyDefinitions => new List<DbAttributeDefinition> { foreignKey };

        public IReadOnlyList<DbValueAttributeDefinition> ReferencedKeyDefinitions { get; }

        public PropertyInfo PropertyInfo => null;

        public bool ForceAlwaysInclude => false;

        public string RelationAlias { get; }

        public string PublicRelationAlias => RelationAlias;

        public IExtraRelatedItemDefinition Through(IRelatedItemDefinition parentRelation)
        {
            return own.throughParents.GetOrAdd(parentRelation, p => new ExtraRelatedItemDefinition<TRelated>(own, p));
        }

        /// <summary>The related item's attributes are not read through this relation.</summary>
        public WrappedDbAttributeDefinitionProxy WrapAttributeDefinition(DbAttributeDefinition definition) => null;

        public DbParametricItem GetRelatedObject(DbParametricItem forItem)
        {
            var owner = parent == null ? forItem : parent.GetRelatedObject(forItem);
            return owner != null && owner.TryGetContainedItem(own, out var related) ? related : null;
        }

        public DbParametricItem GetOrCreateRelatedObject(DbParametricItem forItem) => GetRelatedObject(forItem);

        public void SetRelatedObject(DbParametricItem forItem, DbParametricItem related)
        {
            var owner = parent == null ? forItem : parent.GetOrCreateRelatedObject(forItem);
            if (owner == null)
                return;

            if (related == null)
                owner.TryRemoveContainedItem(own);
            else
                owner.AddContainedItem(own, related);
        }

        public DbParametricItem DefaultRelatedItem() => null;

        public IDictionary<object, DbParametricItem> LoadRelatedItems(IEnumerable<object> keys, ISqlReadExecuter executer)
        {
            var keyList = keys.Where(k => k != null).Distinct().ToList();
            var result = new Dictionary<object, DbParametricItem>();
            if (keyList.Count == 0)
                return result;

            var referencedKey = ReferencedKeyDefinitions.First();
            foreach (var item in new DbItemBuilder<TRelated>(relatedMapper, executer).GetItems(DbFilter.In(referencedKey, keyList)))
            {
                var key = item.GetValue(referencedKey);
                if (key != null)
                    result[DbItemBuilderHelper.NormalizeKey(key)] = item;
            }

            return result;
        }

        public void LoadInto(IEnumerable<DbParametricItem> items, ISqlReadExecuter executer)
        {
            var itemList = items.ToList();
            var related = LoadRelatedItems(itemList.Select(i => i.GetValue(foreignKey)), executer);
            foreach (var item in itemList)
            {
                var key = item.GetValue(foreignKey);
                if (key != null && related.TryGetValue(DbItemBuilderHelper.NormalizeKey(key), out var relatedItem))
                    SetRelatedObject(item, relatedItem);
            }
        }

        /// <summary>
        /// The related item's key as the map relation holds it for the item and the key value;
        /// saving it replaces the item's map row of the key value (none for no related item).
        /// </summary>
        private sealed class KeyAttributeDefinition : DbContextSelectAttributeDefinitionWithPersister, IAttributeWithQueryParams
        {
            public KeyAttributeDefinition(string baseRelationAlias, Func<string, string> queryFunc, string stringId, IReadOnlyDictionary<string, object> queryParams, ICustomPersistenceAttributeDefinition persister)
                : base(null, null, baseRelationAlias, queryFunc, stringId, new AttributeType(AttributeDataType.Id), null, persister)
            {
                QueryParams = queryParams;
            }

            public IReadOnlyDictionary<string, object> QueryParams { get; }
        }

        /// <summary>The key read through the owner's relation, with the key value's parameter.</summary>
        private sealed class WrappedKeyAttributeDefinition : WrappedDbAttributeDefinitionProxy, IAttributeWithQueryParams
        {
            public WrappedKeyAttributeDefinition(KeyAttributeDefinition definition, IRelatedItemDefinitionBase parent, string fromPart)
                : base(definition, parent, fromPart, null, null, null)
            {
                QueryParams = definition.QueryParams;
            }

            public IReadOnlyDictionary<string, object> QueryParams { get; }
        }

        private sealed class MapRowPersister : ICustomPersistenceAttributeDefinition
        {
            private readonly DbValueAttributeDefinition ownerKey;
            private readonly string mapRelationName;
            private readonly string ownerColumn;
            private readonly string keyColumn;
            private readonly string relatedColumn;
            private readonly object key;

            public MapRowPersister(DbValueAttributeDefinition ownerKey, string mapRelationName, string ownerColumn, string keyColumn, string relatedColumn, object key)
            {
                this.ownerKey = ownerKey;
                this.mapRelationName = mapRelationName;
                this.ownerColumn = ownerColumn;
                this.keyColumn = keyColumn;
                this.relatedColumn = relatedColumn;
                this.key = key;
            }

            public bool PersistValue(DbParametricItem forItem, object value, ISqlExecuter executer)
            {
                var parameters = new ParamDictionary { { "owner", forItem.GetValue(ownerKey) }, { "key", key } };
                if (!executer.ExecuteNonQuery($"DELETE FROM {mapRelationName} WHERE {ownerColumn} = :owner AND {keyColumn} = :key", parameters))
                    return false;

                if (value == null)
                    return true;

                parameters.Add("related", value);
                return executer.ExecuteNonQuery($"INSERT INTO {mapRelationName} ({ownerColumn}, {keyColumn}, {relatedColumn}) VALUES (:owner, :key, :related)", parameters);
            }
        }
    }
}
