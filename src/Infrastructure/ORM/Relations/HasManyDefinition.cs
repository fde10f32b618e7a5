using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Infrastructure.Data;
using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM.Relations
{
    /// <summary>
    /// A collection of items related to an item: loaded with the items it belongs to.
    /// </summary>
    public interface IHasManyDefinition
    {
        PropertyInfo PropertyInfo { get; }

        Type ChildType { get; }

        /// <summary>The map relation that pairs items with their children (null without one), and its two key columns.</summary>
        string MapRelation { get; }

        string MapParentKeyColumn { get; }

        string MapChildKeyColumn { get; }

        void LoadInto(IReadOnlyCollection<DbParametricItem> owners, ISqlReadExecuter executer);
    }

    /// <summary>
    /// The items of <typeparamref name="TChild"/> whose foreign key column refers to the owning
    /// item, or (<see cref="Through"/>) those a map relation pairs with it.
    /// </summary>
    public class HasManyDefinition<TItem, TChild> : IHasManyDefinition
        where TItem : DbParametricItem
        where TChild : DbParametricItem
    {
        private readonly string childForeignKeyColumn;
        private string mapRelation;
        private string parentKeyColumn;
        private string childKeyColumn;

        public HasManyDefinition(PropertyInfo propertyInfo, string childForeignKeyColumn)
        {
            PropertyInfo = propertyInfo;
            this.childForeignKeyColumn = childForeignKeyColumn;
        }

        public PropertyInfo PropertyInfo { get; }

        public Type ChildType => typeof(TChild);

        public string MapRelation => mapRelation;

        public string MapParentKeyColumn => parentKeyColumn;

        public string MapChildKeyColumn => childKeyColumn;

        /// <summary>
        /// The children are those the map relation pairs with the item.
        /// </summary>
        public HasManyDefinition<TItem, TChild> Through(string mapRelationName)
        {
            mapRelation = mapRelationName;
            return this;
        }

        /// <summary>
        /// The map relation's column that holds the item's key.
        /// </summary>
        public HasManyDefinition<TItem, TChild> ParentKey(string mapParentKeyColumn)
        {
            parentKeyColumn = mapParentKeyColumn;
            return this;
        }

        /// <summary>
        /// The map relation's column that holds the child's key.
        /// </summary>
        public HasManyDefinition<TItem, TChild> ChildKey(string mapChildKeyColumn)
        {
            childKeyColumn = mapChildKeyColumn;
            return this;
        }

        public void LoadInto(IReadOnlyCollection<DbParametricItem> owners, ISqlReadExecuter executer)
        {
            if (owners.Count == 0)
                return;

            var ownerKey = DbItemMapperFactory.Instance.Get<TItem>().GetKeys().FirstOrDefault()
                           ?? throw new OrmException($"{typeof(TItem).Name} has no key for its {PropertyInfo.Name}.");
            var childMapper = DbItemMapperFactory.Instance.Get<TChild>();
            var reader = new DbItemBuilder<TChild>(childMapper, executer);

            if (mapRelation != null)
            {
                var childKey = childMapper.GetKeys().FirstOrDefault()
                               ?? throw new OrmException($"{typeof(TChild).Name} has no key for {mapRelation}.");
                foreach (var owner in owners)
                {
                    var parameter = ParameterUtils.GetSqlParameter(owner.GetValue(ownerKey), ownerKey);
                    var filter = new DbFilter(
                        $"{childKey.SelectAttrib} IN (SELECT {childKeyColumn} FROM {mapRelation} WHERE {parentKeyColumn} = :{parameter.Key})",
                        new[] { parameter });
                    Assign(owner, reader.GetItems(filter));
                }

                return;
            }

            var foreignKey = childMapper.ValueAttributes.OfType<DbValueAttributeDefinition>().FirstOrDefault(a => a.DbAttribName == childForeignKeyColumn)
                             ?? throw new OrmException($"{typeof(TChild).Name} has no column {childForeignKeyColumn}.");
            var backReference = childMapper.RelatedItemDefinitions
                .FirstOrDefault(r => r.RelatedItemType == typeof(TItem) && r.ForeignKeyDefinitions.Any(k => k.StringId == foreignKey.StringId));
            reader.SetByOwner = backReference;
            var keys = owners.Select(o => o.GetValue(ownerKey)).Where(k => k != null).Distinct().ToList();
            var children = keys.Count == 0 ? new List<TChild>() : reader.GetItems(DbFilter.In(foreignKey, keys));
            var byOwner = children.ToLookup(c => DbItemBuilderHelper.NormalizeKey(c.GetValue(foreignKey)));


            foreach (var owner in owners)
            {
                var key = owner.GetValue(ownerKey);
                var own = key == null ? new List<TChild>() : byOwner[DbItemBuilderHelper.NormalizeKey(key)].ToList();
                if (backReference?.PropertyInfo != null && backReference.PropertyInfo.CanWrite)
                {
                    foreach (var child in own)
                        backReference.PropertyInfo.SetValue(child, owner);
                }

                Assign(owner, own);
            }
        }

        private void Assign(DbParametricItem owner, IEnumerable<TChild> children)
        {
            if (!PropertyInfo.CanWrite)
                return;

            var list = children.ToList();
            if (PropertyInfo.PropertyType.IsAssignableFrom(typeof(List<TChild>)))
                PropertyInfo.SetValue(owner, list);
            else if (PropertyInfo.PropertyType.IsArray)
                PropertyInfo.SetValue(owner, list.ToArray());
            else
                PropertyInfo.SetValue(owner, Activator.CreateInstance(PropertyInfo.PropertyType, list));
        }
    }
}
