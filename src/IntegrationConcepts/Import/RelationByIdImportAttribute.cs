/*
 * Describes one import column that sets a relation by the related item's id. It takes its id and
 * labels from the relation definition, and pairs it with a validator and a converter that looks
 * the item up through the given reader.
 */
using System;
using Integration.Concepts.Import.ValueConverters;
using Integration.Concepts.Import.Validators;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Integration.Concepts.Import
{
    public sealed class RelationByIdImportAttribute<TRelatedItem> : IImportAttribute
        where TRelatedItem : DbParametricItem, new()
    {
        internal RelationByIdImportAttribute(
            DbRelationAttributeDefinition<TRelatedItem> relationToSet,
            IDbItemBuilder<TRelatedItem> reader,
            DbFilter applyFilter = null,
            IImportValidator customValidator = null)
        {
            // With no custom validator, a NonValidator is used, so Validator is never null.
            Validator = customValidator ?? new NonValidator();

            AttributeDefinition = relationToSet;
            StringId = AttributeDefinition.StringId;

            // The optional filter goes to the lookup unchanged, even when null.
            Converter = new IdToItemSimpleDbLookupConverter<TRelatedItem>(
                reader,
                AttributeDefinition.Label, applyFilter);
        }

        public AttributeDefinition AttributeDefinition { get; }

        public IImportValidator Validator { get; }

        public IImportValueConverter Converter { get; }

        /// <summary>
        /// Both labels are read from the definition on each access.
        /// </summary>
        public string LabelShort => AttributeDefinition.Label;

        public string LabelLong => AttributeDefinition.LabelDescription;

        public string StringId { get; }
    }
}
