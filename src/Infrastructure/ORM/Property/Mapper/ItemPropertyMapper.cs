using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Relations;

namespace Infrastructure.ORM.Property.Mapper
{
    /// <summary>
    /// The property mapper of one item type. A subclass adds, in its constructor, the item's
    /// database attributes (<see cref="AddAllPropertiesFromDbMapper"/>), single attributes
    /// (<see cref="AddProperty"/>) and the attributes of related items
    /// (<see cref="AddRelatedMapper{TRelated}"/>); an item type without a subclass offers all
    /// its database attributes.
    /// </summary>
    public class ItemPropertyMapper<TItem> : IItemPropertyMapper<TItem>
        where TItem : DbParametricItem
    {
        private readonly List<AttributeDefinition> properties = new List<AttributeDefinition>();
        private readonly List<Func<IEnumerable<AttributeDefinition>>> relatedProperties = new List<Func<IEnumerable<AttributeDefinition>>>();

        public ItemPropertyMapper(IItemPropertyMapperFactory mapperFactory)
        {
            MapperFactory = mapperFactory;
            DbMapper = DbItemMapperFactory.Instance.Get<TItem>();
        }

        protected IItemPropertyMapperFactory MapperFactory { get; }

        public IDbItemMapper<TItem> DbMapper { get; }

        public AttributeDefinition GetProperty<TProperty>(Expression<Func<TItem, TProperty>> property)
        {
            return DbMapper.GetPropertyPath(property);
        }

        public DbAttributeDefinition GetDbProperty<TProperty>(Expression<Func<TItem, TProperty>> property)
        {
            return DbMapper.GetPropertyPath(property);
        }

        public AttributeDefinition GetPropertyRecursiveById(string stringId)
        {
            return TryGetPropertyRecursiveById(stringId, out var definition)
                ? definition
                : throw new OrmException($"{typeof(TItem).Name} has no attribute '{stringId}'.");
        }

        public bool TryGetPropertyRecursiveById(string stringId, out AttributeDefinition definition)
        {
            definition = GetAllProperties().FirstOrDefault(d => d.StringId == stringId)
                         ?? DbMapper.GetAttributeDefinition(stringId);
            return definition != null;
        }

        public IItemPropertyMapper<TRelated> GetRelatedMapper<TRelated>(Expression<Func<TItem, TRelated>> relation)
            where TRelated : DbParametricItem, new()
        {
            return new RelatedItemPropertyMapper<TRelated>(MapperFactory.Get<TRelated>(), DbMapper.GetRelation(relation));
        }

        public DbRelationAttributeDefinition<TRelated> GetExtraRelatedPropertyDefinition<TRelated>(object key)
            where TRelated : DbParametricItem, new()
        {
            return GetExtraRelatedPropertyDefinition<TItem, TRelated>(key);
        }

        public DbRelationAttributeDefinition<TRelated> GetExtraRelatedPropertyDefinition<TOwner, TRelated>(object key)
            where TOwner : DbParametricItem
            where TRelated : DbParametricItem, new()
        {
            return (DbRelationAttributeDefinition<TRelated>)GetExtraRelation<TOwner, TRelated>(key).AttributeDefinition;
        }

        private static IExtraRelatedItemDefinition GetExtraRelation<TOwner, TRelated>(object key)
            where TOwner : DbParametricItem
            where TRelated : DbParametricItem
        {
            var mapper = DbItemMapperFactory.Instance.Get<TOwner>() as DbItemMapper<TOwner>
                         ?? throw new OrmException($"{typeof(TOwner).Name} has no mapper that declares map relations.");
            return mapper.GetExtraRelation<TRelated>(key);
        }

        public IEnumerable<AttributeDefinition> GetBaseProperties()
        {
            return properties.Count == 0 && relatedProperties.Count == 0 ? DbMapper.AllAttributes.ToList() : properties.ToList();
        }

        public IEnumerable<AttributeDefinition> GetAllProperties()
        {
            return GetBaseProperties().Concat(relatedProperties.SelectMany(p => p())).ToList();
        }

        /// <summary>
        /// Offers all the item's database attributes, in the group with the given label where
        /// they have none of their own.
        /// </summary>
        protected void AddAllPropertiesFromDbMapper(FormattableString groupLabel)
        {
            foreach (var definition in DbMapper.AllAttributes)
            {
                if (definition.AttributeGroupFormat == null || string.IsNullOrEmpty(definition.AttributeGroupFormat.Format))
                    definition.AttributeGroupFormat = groupLabel;

                AddProperty(definition);
            }
        }

        /// <summary>
        /// Offers the attribute in the group with the given label (unless it has a group).
        /// </summary>
        protected void AddProperty(AttributeDefinition definition, FormattableString groupLabel)
        {
            if (definition.AttributeGroupFormat == null || string.IsNullOrEmpty(definition.AttributeGroupFormat.Format))
                definition.AttributeGroupFormat = groupLabel;

            AddProperty(definition);
        }

        /// <summary>
        /// A read-only attribute computed by SQL made for the alias the item is read under; Build
        /// gives the definition to add.
        /// </summary>
        protected DbContextSelectAttributeDefinitionBuilder<TItem> NewSelectAttribute(string stringId, Func<string, string> selectQueryFunc)
        {
            return new DbContextSelectAttributeDefinitionBuilder<TItem>(stringId, selectQueryFunc, DbMapper.RelationName);
        }

        protected void AddProperty(AttributeDefinition definition)
        {
            if (!properties.Contains(definition))
                properties.Add(definition);
        }

        /// <summary>
        /// Offers the related item's attributes, read through the relation, in the group with the
        /// given label.
        /// </summary>
        protected RelatedMapperOptions AddRelatedMapper<TRelated>(Expression<Func<TItem, TRelated>> relation, FormattableString groupLabel)
            where TRelated : DbParametricItem, new()
        {
            var options = new RelatedMapperOptions(groupLabel);
            relatedProperties.Add(() =>
            {
                var related = GetRelatedMapper(relation).GetBaseProperties().ToList();
                foreach (var definition in related)
                    definition.AttributeGroupFormat = options.GroupLabel;

                return related;
            });
            return options;
        }

        /// <summary>
        /// How the attributes of a related mapper are offered: the group they are shown in.
        /// </summary>
        protected sealed class RelatedMapperOptions
        {
            internal RelatedMapperOptions(FormattableString groupLabel)
            {
                GroupLabel = groupLabel;
            }

            internal FormattableString GroupLabel { get; private set; }

            /// <summary>Shows the attributes in the group with the language constant's text instead.</summary>
            public RelatedMapperOptions WithAttributeGroupConstant(string groupConstant)
            {
                GroupLabel = Languages.Language.Get(groupConstant);
                return this;
            }
        }

        /// <summary>
        /// The related item's property mapper seen from the owning item: each attribute is read
        /// through the relation.
        /// </summary>
        private sealed class RelatedItemPropertyMapper<TRelated> : IItemPropertyMapper<TRelated>
            where TRelated : DbParametricItem, new()
        {
            private readonly IItemPropertyMapper<TRelated> inner;
            private readonly IRelatedItemDefinition relation;

            public RelatedItemPropertyMapper(IItemPropertyMapper<TRelated> inner, IRelatedItemDefinition relation)
            {
                this.inner = inner;
                this.relation = relation;
            }

            public IDbItemMapper<TRelated> DbMapper => inner.DbMapper;

            public AttributeDefinition GetProperty<TProperty>(Expression<Func<TRelated, TProperty>> property) => Wrap(inner.GetProperty(property));

            public DbAttributeDefinition GetDbProperty<TProperty>(Expression<Func<TRelated, TProperty>> property) => (DbAttributeDefinition)Wrap(inner.GetDbProperty(property));

            public AttributeDefinition GetPropertyRecursiveById(string stringId) => Wrap(inner.GetPropertyRecursiveById(stringId));

            public bool TryGetPropertyRecursiveById(string stringId, out AttributeDefinition definition)
            {
                var found = inner.TryGetPropertyRecursiveById(stringId, out var innerDefinition);
                definition = found ? Wrap(innerDefinition) : null;
                return found;
            }

            public IItemPropertyMapper<TOther> GetRelatedMapper<TOther>(Expression<Func<TRelated, TOther>> otherRelation)
                where TOther : DbParametricItem, new()
            {
                throw new OrmException("A related mapper reaches one relation deep.");
            }

            public DbRelationAttributeDefinition<TOther> GetExtraRelatedPropertyDefinition<TOther>(object key)
                where TOther : DbParametricItem, new()
                => GetExtraRelatedPropertyDefinition<TRelated, TOther>(key);

            public DbRelationAttributeDefinition<TOther> GetExtraRelatedPropertyDefinition<TOwner, TOther>(object key)
                where TOwner : DbParametricItem
                where TOther : DbParametricItem, new()
            {
                return (DbRelationAttributeDefinition<TOther>)GetExtraRelation<TOwner, TOther>(key).Through(relation).AttributeDefinition;
            }

            public IEnumerable<AttributeDefinition> GetBaseProperties() => inner.GetBaseProperties().Select(Wrap).Where(d => d != null).ToList();

            public IEnumerable<AttributeDefinition> GetAllProperties() => GetBaseProperties();

            private AttributeDefinition Wrap(AttributeDefinition definition)
            {
                return definition is DbAttributeDefinition dbDefinition ? relation.WrapAttributeDefinition(dbDefinition) : null;
            }
        }
    }
}
