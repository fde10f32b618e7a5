namespace Infrastructure.ORM.Relations
{
    using Infrastructure.Helpers;
    using Infrastructure.Extensions;
    using Infrastructure.ORM.Attribute;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    /// <summary>
    /// Builder to create a <see cref="RelatedItemDefinition{TDbItem}"/>
    /// </summary>
    /// <typeparam name="TDbItem">The type of the source item</typeparam>
    /// <typeparam name="TRelatedItem">The type of the related item</typeparam>
    public class RelatedItemDefinitionBuilder<TDbItem, TRelatedItem> : AttributeDefinitionBuilderFluentBasicBase<IRelatedItemDefinition, RelatedItemDefinitionBuilder<TDbItem, TRelatedItem>>,
            IRelatedlItemDefinitionBuilder
        where TDbItem : DbParametricItem
        where TRelatedItem : DbParametricItem, new()
    {
        /// <summary>
        /// Until Default is called, a missing relation yields null, since TRelatedItem is a class.
        /// </summary>
        private Func<TRelatedItem> defaultResult = () => default;
        private readonly IReadOnlyList<DbValueAttributeDefinitionBuilder<TDbItem>> foreignKeys;
        private readonly IEnumerable<string> referencedColumns;
        private PropertyInfo? propertyInfo;
        private AttributeType? foreignKeyType;
        private bool forceAlwaysInclude;
        private Expression<Func<TRelatedItem, string>>? referencedKeyPropertyLambda;

        /// <summary>
        /// Creates a new builder
        /// </summary>
        public RelatedItemDefinitionBuilder(
                IEnumerable<DbValueAttributeDefinitionBuilder<TDbItem>> foreignKeys,
                IEnumerable<string> referencedColumns)
        {
            // Copied once so the key order stays fixed; DoBuild pairs the foreign key at index i
            // with the referenced attribute at index i.
            this.foreignKeys = foreignKeys.ToList();
            // Only read in DoBuild when there is more than one foreign key, so each entry must
            // name an existing attribute id on the related item.
            this.referencedColumns = referencedColumns;
        }

        /// <summary>
        /// Set the function to call if this relation does not exist
        /// </summary>
        public RelatedItemDefinitionBuilder<TDbItem, TRelatedItem> Default(Func<TRelatedItem> defaultResultFunc)
        {
            Invalidate();
            this.defaultResult = defaultResultFunc;
            return this;
        }

        /// <summary>
        /// The type of the foreign key Id to set on the source item
        /// </summary>
        public RelatedItemDefinitionBuilder<TDbItem, TRelatedItem> ForeignKeyType(AttributeType foreignKeyType)
        {
            Invalidate();
            this.foreignKeyType = foreignKeyType;
            // Pushed straight into every key builder, so a type set here is what they build with;
            // DoBuild then leaves their types alone.
            foreignKeys.ForEach(k => k.WithAttributeType(foreignKeyType));
            return this;
        }

        /// <summary>
        /// The type of the foreign key Id to set on the source item
        /// </summary>
        public RelatedItemDefinitionBuilder<TDbItem, TRelatedItem> ForeignKeyType(AttributeStorageType foreignKeyStorageType)
        {
            Invalidate();
            // The storage type is wrapped as a foreign key id, so this overload always gives the
            // keys the ForeignKeyId data type.
            ForeignKeyType(new AttributeType(foreignKeyStorageType, AttributeDataType.ForeignKeyId));
            return this;
        }

        /// <summary>
        /// Specify what attribute to bind on the related item
        /// </summary>
        public RelatedItemDefinitionBuilder<TDbItem, TRelatedItem> References(Expression<Func<TRelatedItem, string>> referencedKeyPropertyLambda)
        {
            Invalidate();

            // A single property lambda can only name one referenced column, so composite keys must
            // rely on the referenced column ids instead.
            if (foreignKeys.HasMultiple())
            {
                throw new ArgumentException("References can only be set when using single keys");
            }
            this.referencedKeyPropertyLambda = referencedKeyPropertyLambda;
            return this;
        }

        /// <summary>
        /// Sets what property of the source TDbItem to bind the result to
        /// </summary>
        public RelatedItemDefinitionBuilder<TDbItem, TRelatedItem> BindTo<TProperty>(Expression<Func<TDbItem, TProperty>> sourcePropertyLambda)
                where TProperty : DbParametricItem
        {
            Invalidate();
            // The private BindTo does not invalidate, so the call above is what drops any cached
            // build.
            return BindTo(sourcePropertyLambda, alwaysInclude: false);
        }

        /// <summary>
        /// Sets what property of the source TDbItem to bind the result to - and forcibly always include it when doing retrieval.
        /// </summary>
        public RelatedItemDefinitionBuilder<TDbItem, TRelatedItem> BindAlwaysTo<TProperty>(Expression<Func<TDbItem, TProperty>> sourcePropertyLambda)
                where TProperty : DbParametricItem
        {
            Invalidate();
            return BindTo(sourcePropertyLambda, alwaysInclude: true);
        }

        /// <summary>
        /// Specify that the attributes mapped to relations should be read only
        /// </summary>
        /// <returns>This builder instance</returns>
        public RelatedItemDefinitionBuilder<TDbItem, TRelatedItem> AsReadOnly()
        {
            Invalidate();
            // Each key becomes read only and returning, so its value is read back from the
            // database rather than written by the mapper.
            foreignKeys.ForEach(k => k.AsReadOnly().AsReturning());
            return this;
        }

        /// <summary>
        /// As a public Id
        /// </summary>
        public RelatedItemDefinitionBuilder<TDbItem, TRelatedItem> WithPublicId(string publicId)
        {
            Invalidate();
            // Only one public id is taken, and it cannot be split across several keys.
            if (foreignKeys.Count > 1)
            {
                throw new ArgumentException("Public id not supported for relations with more than one foreign keys for now");
            }

            // With no foreign keys the loop is empty and the public id is silently dropped.
            foreach (var fk in foreignKeys)
            {
                fk.WithPublicId(publicId);
            }

            return this;
        }

        /// <inheritdoc />
        protected override IRelatedItemDefinition DoBuild()
        {
            // Gets the related type's mapper; its attributes supply the columns that the foreign
            // keys point at.
            var relatedItemMapper = DbItemMapperFactory.Instance.Get<TRelatedItem>();
            var includeRelatedAttributes = new List<DbAttributeDefinition>();
            // With exactly one key, the referenced attribute comes from References or else the
            // related item's Id attribute; First throws if that mapper has no Id attribute.
            if (foreignKeys.HasSingle())
            {
                if (referencedKeyPropertyLambda != null)
                {
                    includeRelatedAttributes.Add(relatedItemMapper.GetProperty(referencedKeyPropertyLambda));
                }
                else
                {
                    includeRelatedAttributes.Add(relatedItemMapper.ValueAttributes.First(a => a.AttributeType.DataType == AttributeDataType.Id));
                }
            }
            else
            {
                // With several keys, each referenced column id must match exactly one attribute;
                // Single throws on a missing or duplicate id.
                foreach (var relatedKeyId in referencedColumns)
                {
                    includeRelatedAttributes.Add(relatedItemMapper.ValueAttributes.Single(a => a.StringId == relatedKeyId));
                }
            }

            // If the foreignkey id type matches the primary key id type, we change it to be a foreign key id type in the attribute definition builder
            // for automatic foreign key constraint behaviour detection to work
            if (this.foreignKeyType == null)
            {
                // The loop runs over the referenced attributes and indexes foreignKeys by the same
                // position, so there must be at least as many foreign keys as referenced columns.
                for (int i = 0; i < includeRelatedAttributes.Count; i++)
                {
                    var primaryKeyAttribute = includeRelatedAttributes[i];
                    var foreignKeyBuilder = foreignKeys[i];

                    // A key already typed as Id becomes ForeignKeyId; any other key becomes
                    // ForeignKey, and both take the storage type of the attribute they point at.
                    var newDataType = foreignKeyBuilder.AttributeType.DataType == AttributeDataType.Id ? AttributeDataType.ForeignKeyId : AttributeDataType.ForeignKey;
                    var newAttributeType = new AttributeType(primaryKeyAttribute.AttributeType.StorageType, newDataType);
                    foreignKeyBuilder.WithAttributeType(newAttributeType);
                }
            }

            // Attributes that are not value attributes are dropped here, so valueAttributes can be
            // shorter than the key list.
            var valueAttributes = includeRelatedAttributes.OfType<DbValueAttributeDefinition>().ToList();

            return new RelatedItemDefinition<TRelatedItem>(
                    foreignKeys.Select(f => f.Build()).ToList(),
                    valueAttributes,
                    relatedItemMapper,
                    this.defaultResult,
                    this.propertyInfo,
                    this.forceAlwaysInclude);
        }

        /// <inheritdoc />
        protected override void AssertShouldBeVolatile()
        {
        }

        /// <summary>
        /// Setting alwaysInclude true makes the relation load even when it is not asked for.
        /// </summary>
        private RelatedItemDefinitionBuilder<TDbItem, TRelatedItem> BindTo<TProperty>(Expression<Func<TDbItem, TProperty>> sourcePropertyLambda, bool alwaysInclude)
        {
            this.propertyInfo = ReflectionHelper.GetPropertyInfo(sourcePropertyLambda);
            this.forceAlwaysInclude = alwaysInclude;
            return this;
        }
    }
}
