using Infrastructure.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Internal;
using Infrastructure.ORM.Relations;

namespace Infrastructure.ORM.MapperBuilders
{
    /// <summary>
    /// The fluent definition of a mapper: a subclass names the relation (table) in its
    /// constructor and declares the attributes and relations in <see cref="Build"/>:
    /// <c>SerialId("id").BindTo(x =&gt; x.Id); Value("name").BindTo(x =&gt; x.Name);
    /// BelongsTo&lt;Parent&gt;("parent_id").BindTo(x =&gt; x.Parent); HasMany(x =&gt; x.Children, "parent_id");</c>
    /// </summary>
    public abstract class DbItemMapperBuilderBase<TItem> : MapperFluentBase<TItem>
        where TItem : DbParametricItem
    {
        private readonly List<Func<DbAttributeDefinition>> attributeBuilders = new List<Func<DbAttributeDefinition>>();
        private readonly List<IRelatedlItemDefinitionBuilder> relationBuilders = new List<IRelatedlItemDefinitionBuilder>();
        private readonly List<IHasManyDefinition> hasManyDefinitions = new List<IHasManyDefinition>();
        private readonly List<AttributeDefinition> otherAttributes = new List<AttributeDefinition>();
        private readonly List<IExtraRelatedItemsDefinition> extraRelatedItems = new List<IExtraRelatedItemsDefinition>();
        private readonly List<Type> customAttributeHandlers = new List<Type>();

        protected DbItemMapperBuilderBase(string relationName)
            : this(relationName, relationName)
        {
        }

        /// <summary>
        /// Items read from <paramref name="readRelationName"/> (e.g. a view) and written to
        /// <paramref name="relationName"/>.
        /// </summary>
        protected DbItemMapperBuilderBase(string relationName, string readRelationName)
        {
            RelationName = relationName;
            ReadRelationName = readRelationName ?? relationName;
            DefaultFilter = DbFilter.Empty;
        }

        public string RelationName { get; }

        public string ReadRelationName { get; }

        /// <summary>
        /// The condition every read has, unless the reader turns it off.
        /// </summary>
        public DbFilter DefaultFilter { get; protected set; }

        internal IReadOnlyList<Func<DbAttributeDefinition>> AttributeBuilders => attributeBuilders;

        internal IReadOnlyList<IRelatedlItemDefinitionBuilder> RelationBuilders => relationBuilders;

        internal IReadOnlyList<IHasManyDefinition> HasManyDefinitions => hasManyDefinitions;

        internal IReadOnlyList<AttributeDefinition> OtherAttributes => otherAttributes;

        internal IReadOnlyList<IExtraRelatedItemsDefinition> ExtraRelatedItemsDefinitions => extraRelatedItems;

        internal IReadOnlyList<Type> CustomAttributeHandlers => customAttributeHandlers;

        /// <summary>
        /// Declares the attributes and relations.
        /// </summary>
        public abstract void Build();

        /// <summary>
        /// A column of the relation.
        /// </summary>
        protected DbValueAttributeDefinitionBuilder<TItem> Value(string columnName)
        {
            return NewValueAttribute(columnName);
        }

        /// <summary>
        /// The key column the database numbers: read only, read back after an insert.
        /// </summary>
        protected DbValueAttributeDefinitionBuilder<TItem> SerialId(string columnName)
        {
            return NewValueAttribute(columnName)
                .WithAttributeType(new AttributeType(AttributeDataType.Id))
                .AsReadOnly()
                .AsReturning();
        }

        /// <summary>
        /// A read-only attribute computed by SQL made for the alias the item is read under.
        /// </summary>
        protected DbContextSelectAttributeDefinitionBuilder<TItem> SelectAttribute(string stringId, Func<string, string> selectQueryFunc)
        {
            return NewSelectAttribute(stringId, selectQueryFunc);
        }

        /// <summary>
        /// A related item this item refers to by the foreign key column(s).
        /// </summary>
        protected RelatedItemDefinitionBuilder<TItem, TRelated> BelongsTo<TRelated>(params string[] foreignKeyColumns)
            where TRelated : DbParametricItem, new()
        {
            var foreignKeys = foreignKeyColumns
                .Select(c => new DbValueAttributeDefinitionBuilder<TItem>(c, RelationName).WithAttributeType(new AttributeType(AttributeDataType.Id)))
                .ToList();
            var builder = new RelatedItemDefinitionBuilder<TItem, TRelated>(foreignKeys, foreignKeyColumns);
            relationBuilders.Add(builder);
            return builder;
        }

        /// <summary>
        /// A related item this item refers to by the foreign key column; its type is taken from
        /// the property it is bound to.
        /// </summary>
        protected BelongsToBuilder BelongsTo(string foreignKeyColumn)
        {
            return new BelongsToBuilder(this, foreignKeyColumn);
        }

        /// <summary>
        /// The items whose foreign key column refers to this item, kept in the collection property.
        /// </summary>
        protected HasManyDefinition<TItem, TChild> HasMany<TChild>(Expression<Func<TItem, IEnumerable<TChild>>> collectionProperty, string childForeignKeyColumn)
            where TChild : DbParametricItem
        {
            var definition = new HasManyDefinition<TItem, TChild>(ReflectionHelper.GetPropertyInfo(collectionProperty), childForeignKeyColumn);
            hasManyDefinitions.Add(definition);
            return definition;
        }

        /// <summary>
        /// The items related to this item through a map relation; see
        /// <see cref="HasManyDefinition{TItem,TChild}.Through"/>.
        /// </summary>
        protected HasManyDefinition<TItem, TChild> HasMany<TChild>(Expression<Func<TItem, IEnumerable<TChild>>> collectionProperty)
            where TChild : DbParametricItem
        {
            return HasMany(collectionProperty, null);
        }

        /// <summary>
        /// The related items the map relation pairs with this item, at most one per value of its
        /// key column (e.g. one classification entry per classification type).
        /// </summary>
        protected ExtraRelatedItemsDefinition<TItem, TRelated> ExtraRelatedItems<TRelated>(string mapRelationName, string ownerColumn, string keyColumn, string relatedColumn)
            where TRelated : DbParametricItem, new()
        {
            var definition = new ExtraRelatedItemsDefinition<TItem, TRelated>(mapRelationName, ownerColumn, keyColumn, relatedColumn);
            extraRelatedItems.Add(definition);
            return definition;
        }

        /// <summary>
        /// An attribute that holds no column of its own (e.g. computed from other attributes).
        /// </summary>
        protected TDefinition Add<TDefinition>(TDefinition definition)
            where TDefinition : AttributeDefinition
        {
            if (definition is DbAttributeDefinition dbDefinition)
                attributeBuilders.Add(() => dbDefinition);
            else
                otherAttributes.Add(definition);

            return definition;
        }

        /// <summary>
        /// Attributes without a column of the relation, given and read by the handler (see
        /// <see cref="ICustomAttributeHandler"/>).
        /// </summary>
        protected void AddCustomAttributeHandler<THandler>()
            where THandler : ICustomAttributeHandler
        {
            customAttributeHandlers.Add(typeof(THandler));
        }

        protected override DbContextSelectAttributeDefinitionBuilder<TItem> NewSelectAttribute(string stringId, Func<string, string> selectQueryFunc)
        {
            var builder = new DbContextSelectAttributeDefinitionBuilder<TItem>(stringId, selectQueryFunc, RelationName);
            attributeBuilders.Add(() => builder.Build());
            return builder;
        }

        protected override DbValueAttributeDefinitionBuilder<TItem> NewValueAttribute(string columnName)
        {
            var builder = new DbValueAttributeDefinitionBuilder<TItem>(columnName, RelationName);
            attributeBuilders.Add(() => builder.Build());
            return builder;
        }

        /// <summary>
        /// A foreign key waiting for the property (and so the type) it binds to.
        /// </summary>
        protected sealed class BelongsToBuilder
        {
            private readonly DbItemMapperBuilderBase<TItem> owner;
            private readonly string foreignKeyColumn;

            internal BelongsToBuilder(DbItemMapperBuilderBase<TItem> owner, string foreignKeyColumn)
            {
                this.owner = owner;
                this.foreignKeyColumn = foreignKeyColumn;
            }

            public RelatedItemDefinitionBuilder<TItem, TRelated> BindTo<TRelated>(Expression<Func<TItem, TRelated>> relatedProperty)
                where TRelated : DbParametricItem, new()
            {
                return owner.BelongsTo<TRelated>(foreignKeyColumn).BindTo(relatedProperty);
            }
        }
    }
}
