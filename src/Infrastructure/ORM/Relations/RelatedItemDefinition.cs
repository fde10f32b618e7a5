using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Infrastructure.Data;
using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM.Relations
{
    /// <summary>
    /// A related item that the owning item refers to by foreign key (BelongsTo). Read through
    /// the relation, the related relation is joined in as
    /// <c>related_table alias ON (alias.key = owner.foreign_key)</c>.
    /// </summary>
    public class RelatedItemDefinition<TRelatedItem> : IRelatedItemDefinition
        where TRelatedItem : DbParametricItem, new()
    {
        private readonly List<DbValueAttributeDefinition> foreignKeys;
        private readonly List<DbValueAttributeDefinition> referencedKeys;
        private readonly IDbItemMapper<TRelatedItem> relatedMapper;
        private readonly Func<TRelatedItem> defaultResult;

        public RelatedItemDefinition(
            IList<DbValueAttributeDefinition> foreignKeys,
            IList<DbValueAttributeDefinition> referencedKeys,
            IDbItemMapper<TRelatedItem> relatedMapper,
            Func<TRelatedItem> defaultResult,
            PropertyInfo propertyInfo,
            bool forceAlwaysInclude)
        {
            this.foreignKeys = foreignKeys.ToList();
            this.referencedKeys = referencedKeys.ToList();
            this.relatedMapper = relatedMapper;
            this.defaultResult = defaultResult ?? (() => null);
            PropertyInfo = propertyInfo;
            ForceAlwaysInclude = forceAlwaysInclude;

            var first = this.foreignKeys.First();
            RelationAlias = (string.IsNullOrEmpty(first.TableRelationAlias) ? "rel" : first.TableRelationAlias)
                            + "_" + (propertyInfo?.Name.ToLowerInvariant() ?? first.DbAttribName);
        }

        public IRelatedItemDefinitionBase ParentRelatedDefinition => null;

        public Type RelatedItemType => typeof(TRelatedItem);

        public IReadOnlyCollection<DbAttributeDefinition> ForeignKeyDefinitions => foreignKeys;

        public IReadOnlyList<DbValueAttributeDefinition> ReferencedKeyDefinitions => referencedKeys;

        public PropertyInfo PropertyInfo { get; }

        public bool ForceAlwaysInclude { get; }

        public string RelationAlias { get; }

        public string PublicRelationAlias => PropertyInfo?.Name ?? RelationAlias;

        /// <summary>
        /// The join of the related relation under <see cref="RelationAlias"/>.
        /// </summary>
        public string FromPart
        {
            get
            {
                var conditions = referencedKeys.Select((key, i) => $"{key.GetSelectAttrib(RelationAlias)} = {foreignKeys[i].SelectAttrib}");
                return $"{relatedMapper.ReadRelationName} {RelationAlias} ON ({string.Join(" AND ", conditions)})";
            }
        }

        public WrappedDbAttributeDefinitionProxy WrapAttributeDefinition(DbAttributeDefinition definition)
        {
            if (!(definition is IContextDbAttributeDefinition))
                return null;

            return new WrappedDbAttributeDefinitionProxy(definition, this, FromPart, null, null, null);
        }

        public DbParametricItem GetRelatedObject(DbParametricItem forItem)
        {
            return PropertyInfo?.GetValue(forItem) as DbParametricItem;
        }

        public DbParametricItem GetOrCreateRelatedObject(DbParametricItem forItem)
        {
            var related = GetRelatedObject(forItem);
            if (related == null && PropertyInfo != null && PropertyInfo.CanWrite)
            {
                related = new TRelatedItem { IsNew = false };
                PropertyInfo.SetValue(forItem, related);
            }

            return related;
        }

        /// <summary>
        /// The related item for a missing relation (a null foreign key or no such row).
        /// </summary>
        public DbParametricItem DefaultRelatedItem() => defaultResult();

        public IDictionary<object, DbParametricItem> LoadRelatedItems(IEnumerable<object> keys, ISqlReadExecuter executer)
        {
            var keyList = keys.Where(k => k != null).Distinct().ToList();
            var result = new Dictionary<object, DbParametricItem>();
            if (keyList.Count == 0)
                return result;

            var referencedKey = referencedKeys.First();
            var reader = new DbItemBuilder<TRelatedItem>(relatedMapper, executer);
            foreach (var item in reader.GetItems(DbFilter.In(referencedKey, keyList)))
            {
                var key = item.GetValue(referencedKey);
                if (key != null)
                    result[DbItemBuilderHelper.NormalizeKey(key)] = item;
            }

            return result;
        }
    }
}
