using System.Collections.Generic;
using Domain;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Integration.Concepts.Import.ArticleImporter
{
    /// <summary>
    /// The import attributes of articles: those the factory builds itself (lookups, converters),
    /// by attribute id, before the attribute as the property mapper gives it.
    /// </summary>
    public abstract class ArticleImportAttributesFactoryBase : IImportAttributeProvider
    {
        private readonly SimpleImportAttributeProvider<Article> simpleAttributes = new SimpleImportAttributeProvider<Article>();
        private IReadOnlyDictionary<string, IImportAttribute> customImportAttributes;

        protected ArticleImportAttributesFactoryBase(IItemPropertyMapper<Article> propertyMapper, IDbItemBuilder<Article> articleReader)
        {
            PropertyMapper = propertyMapper;
            ArticleReader = articleReader;
        }

        protected IItemPropertyMapper<Article> PropertyMapper { get; }

        protected IDbItemBuilder<Article> ArticleReader { get; }

        /// <summary>
        /// Built once, when first asked for.
        /// </summary>
        protected IReadOnlyDictionary<string, IImportAttribute> CustomImportAttributes => customImportAttributes ??= BuildCustom();

        public IImportAttribute GetImportAttribute(IAttributeDefinition attributeDefinition)
        {
            return attributeDefinition is AttributeDefinition definition ? Get(definition) : null;
        }

        protected abstract IReadOnlyDictionary<string, IImportAttribute> BuildCustom();

        /// <summary>
        /// The attribute as the property mapper gives it, for one the factory does not build: its
        /// value converted to the property's type.
        /// </summary>
        protected virtual IImportAttribute GetDefault(AttributeDefinition attributeDefinition)
        {
            return simpleAttributes.GetImportAttribute(attributeDefinition);
        }

        protected IImportAttribute Get(AttributeDefinition attributeDefinition)
        {
            if (attributeDefinition == null)
            {
                return null;
            }

            return CustomImportAttributes.TryGetValue(attributeDefinition.StringId, out var custom)
                ? custom
                : GetDefault(attributeDefinition);
        }

        /// <summary>
        /// Adds a row for the attribute, unless the articles have no such attribute or it takes
        /// no imported values.
        /// </summary>
        protected void AddIfExists(AttributeDefinition attributeDefinition, IList<ImportAttributesRow> rows)
        {
            var importAttribute = Get(attributeDefinition);
            if (importAttribute != null)
            {
                rows.Add(new ImportAttributesRow(importAttribute, false));
            }
        }
    }
}
