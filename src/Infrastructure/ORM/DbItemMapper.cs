using Infrastructure.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Linq.Expressions;
using System.Reflection;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;
using Infrastructure.ORM.Relations;

namespace Infrastructure.ORM
{
    /// <summary>
    /// The mapper of one item type, made from its mapper builder. Attributes and relations are
    /// built on first use, so mappers of related types may refer to each other.
    /// </summary>
    public class DbItemMapper<TItem> : IDbItemMapper<TItem>
        where TItem : DbParametricItem
    {
        private readonly DbItemMapperBuilderBase<TItem> builder;
        private readonly Lazy<List<IRelatedItemDefinition>> relations;
        private readonly Lazy<List<DbAttributeDefinition>> valueAttributes;
        private readonly Lazy<List<DbAttributeDefinition>> ownAttributes;

        // While the relations are built, a relation to the item's own type (a parent) reads the keys from the item's own attributes.
        private readonly ThreadLocal<bool> buildingRelations = new ThreadLocal<bool>();

        public DbItemMapper(DbItemMapperBuilderBase<TItem> builder)
        {
            this.builder = builder;
            builder.Build();

            relations = new Lazy<List<IRelatedItemDefinition>>(() =>
            {
                buildingRelations.Value = true;
                try
                {
                    return builder.RelationBuilders.Select(b => b.Build()).ToList();
                }
                finally
                {
                    buildingRelations.Value = false;
                }
            });
            ownAttributes = new Lazy<List<DbAttributeDefinition>>(() => builder.AttributeBuilders.Select(b => b()).ToList());
            valueAttributes = new Lazy<List<DbAttributeDefinition>>(() =>
            {
                var attributes = ownAttributes.Value.ToList();
                foreach (var relation in relations.Value)
                {
                    foreach (var foreignKey in relation.ForeignKeyDefinitions)
                    {
                        if (attributes.All(a => a.StringId != foreignKey.StringId))
                            attributes.Add(foreignKey);
                    }
                }

                return attributes;
            });
        }

        /// <summary>
        /// A mapper that declares its attributes and relations in its own constructor (SerialId,
        /// Value, BelongsTo, HasMany below) instead of in a mapper builder.
        /// </summary>
        protected DbItemMapper(string relationName)
            : this(new InlineMapperBuilder(relationName))
        {
        }

        protected DbValueAttributeDefinitionBuilder<TItem> SerialId(string columnName) => Inline.SerialIdOf(columnName);

        protected DbValueAttributeDefinitionBuilder<TItem> Value(string columnName) => Inline.ValueOf(columnName);

        protected RelatedItemDefinitionBuilder<TItem, TRelated> BelongsTo<TRelated>(params string[] foreignKeyColumns)
            where TRelated : DbParametricItem, new()
            => Inline.BelongsToOf<TRelated>(foreignKeyColumns);

        protected HasManyDefinition<TItem, TChild> HasMany<TChild>(Expression<Func<TItem, IEnumerable<TChild>>> collectionProperty)
            where TChild : DbParametricItem
            => Inline.HasManyOf(collectionProperty);

        private InlineMapperBuilder Inline => builder as InlineMapperBuilder
            ?? throw new OrmException($"{GetType().Name} declares its attributes in its mapper builder.");

        private sealed class InlineMapperBuilder : DbItemMapperBuilderBase<TItem>
        {
            public InlineMapperBuilder(string relationName)
                : base(relationName)
            {
            }

            public override void Build()
            {
            }

            public DbValueAttributeDefinitionBuilder<TItem> SerialIdOf(string columnName) => SerialId(columnName);

            public DbValueAttributeDefinitionBuilder<TItem> ValueOf(string columnName) => Value(columnName);

            public RelatedItemDefinitionBuilder<TItem, TRelated> BelongsToOf<TRelated>(string[] foreignKeyColumns)
                where TRelated : DbParametricItem, new()
                => BelongsTo<TRelated>(foreignKeyColumns);

            public HasManyDefinition<TItem, TChild> HasManyOf<TChild>(Expression<Func<TItem, IEnumerable<TChild>>> collectionProperty)
                where TChild : DbParametricItem
                => HasMany(collectionProperty);
        }

        public Type ItemType => typeof(TItem);

        public string RelationName => builder.RelationName;

        public string ReadRelationName => builder.ReadRelationName;

        public IEnumerable<DbAttributeDefinition> ValueAttributes => buildingRelations.Value ? ownAttributes.Value : valueAttributes.Value;

        public IEnumerable<DbAttributeDefinition> DefaultAttributes => ValueAttributes;

        public IEnumerable<AttributeDefinition> AllAttributes => ValueAttributes.Cast<AttributeDefinition>().Concat(builder.OtherAttributes);

        public IEnumerable<IRelatedItemDefinition> RelatedItemDefinitions => relations.Value;

        public IEnumerable<IHasManyDefinition> HasManyDefinitions => builder.HasManyDefinitions;

        public DbFilter DefaultFilter => builder.DefaultFilter;

        /// <summary>The types of the handlers that add attributes without a column (see <see cref="ICustomAttributeHandler"/>).</summary>
        public IReadOnlyList<Type> CustomAttributeHandlerTypes => builder.CustomAttributeHandlers;

        public IEnumerable<DbAttributeDefinition> GetKeys()
        {
            return ValueAttributes.Where(a => a.IsKey()).ToList();
        }

        public AttributeDefinition GetAttributeDefinition(string stringId)
        {
            return AllAttributes.FirstOrDefault(a => a.StringId == stringId);
        }

        public DbAttributeDefinition GetProperty<TProperty>(Expression<Func<TItem, TProperty>> property)
        {
            return GetPropertyByName(ReflectionHelper.GetPropertyInfo(property).Name);
        }

        public DbAttributeDefinition GetPropertyPath<TProperty>(Expression<Func<TItem, TProperty>> property)
        {
            var names = new List<string>();
            var body = property.Body;
            while (true)
            {
                if (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                    body = unary.Operand;

                if (body is MemberExpression member)
                {
                    names.Insert(0, member.Member.Name);
                    body = member.Expression;
                    continue;
                }

                break;
            }

            if (names.Count == 0)
                throw new OrmException($"Expression '{property}' does not name a property of {typeof(TItem).Name}.");

            return GetPropertyPath(this, names);
        }

        public IRelatedItemDefinition GetRelation<TProperty>(Expression<Func<TItem, TProperty>> property)
        {
            var name = ReflectionHelper.GetPropertyInfo(property).Name;
            return RelatedItemDefinitions.FirstOrDefault(r => r.PropertyInfo?.Name == name)
                   ?? throw new OrmException($"{typeof(TItem).Name}.{name} is no relation of its mapper.");
        }

        /// <summary>
        /// The relation to the related item of the key value, of the map relation the mapper
        /// declares for the related type.
        /// </summary>
        public IExtraRelatedItemDefinition GetExtraRelation<TRelated>(object key)
            where TRelated : DbParametricItem
        {
            var definition = builder.ExtraRelatedItemsDefinitions.FirstOrDefault(d => d.RelatedItemType == typeof(TRelated))
                             ?? throw new OrmException($"{typeof(TItem).Name} has no map relation to {typeof(TRelated).Name}.");
            return definition.Get(key);
        }

        public DbAttributeDefinition CloneValueAttribute(DbAttributeDefinition definition)
        {
            return (definition as DbValueAttributeDefinition)?.Clone();
        }

        public TItem CreateItem() => (TItem)Activator.CreateInstance(typeof(TItem), nonPublic: true);

        DbParametricItem IDbItemMapper.CreateItem() => CreateItem();

        public DbAttributeDefinition GetPropertyByName(string propertyName)
        {
            var attribute = ValueAttributes.FirstOrDefault(a => a.PropertyInfo?.Name == propertyName);
            if (attribute != null)
                return attribute;

            var relation = RelatedItemDefinitions.FirstOrDefault(r => r.PropertyInfo?.Name == propertyName);
            if (relation != null)
                return relation.ForeignKeyDefinitions.First();

            return ValueAttributes.FirstOrDefault(a => string.Equals(a.StringId, propertyName, StringComparison.OrdinalIgnoreCase))
                   ?? throw new OrmException($"{typeof(TItem).Name}.{propertyName} is bound to no attribute of its mapper.");
        }

        internal static DbAttributeDefinition GetPropertyPath(IDbItemMapper mapper, IReadOnlyList<string> names)
        {
            var current = mapper;
            IRelatedItemDefinition via = null;
            for (var i = 0; i < names.Count - 1; i++)
            {
                var relation = current.RelatedItemDefinitions.FirstOrDefault(r => r.PropertyInfo?.Name == names[i])
                               ?? throw new OrmException($"{current.ItemType.Name}.{names[i]} is no relation of its mapper.");
                if (via != null)
                    throw new OrmException("A property path may go through one relation only.");

                via = relation;
                current = DbItemMapperFactory.Instance.Get(relation.RelatedItemType);
            }

            var attribute = current.GetPropertyByName(names[names.Count - 1]);
            if (via == null)
                return attribute;

            return via.WrapAttributeDefinition(attribute)
                   ?? throw new OrmException($"'{attribute.StringId}' cannot be read through {via.RelationAlias}.");
        }
    }
}
