using System;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.Import.Errors;
using Integration.Concepts.Import.Validators;
using Languages;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// Imports into the attributes of an item type as they are: the imported value is converted to
    /// the type of the property the attribute is bound to and set without further checks. Read-only
    /// attributes take no imported values.
    /// </summary>
    public class SimpleImportAttributeProvider<TItem> : IImportAttributeProvider
        where TItem : DbParametricItem
    {
        public IImportAttribute GetImportAttribute(IAttributeDefinition attributeDefinition)
        {
            if (!(attributeDefinition is AttributeDefinition definition) || definition.IsReadOnly)
            {
                return null;
            }

            return new SimpleImportAttribute(definition);
        }

        private sealed class SimpleImportAttribute : IImportAttribute, IImportValueConverter
        {
            public SimpleImportAttribute(AttributeDefinition attributeDefinition)
            {
                AttributeDefinition = attributeDefinition;
            }

            public string StringId => AttributeDefinition.StringId;

            public AttributeDefinition AttributeDefinition { get; }

            public IImportValueConverter Converter => this;

            public IImportValidator Validator { get; } = new NonValidator();

            public string LabelShort => AttributeDefinition.Label;

            public string LabelLong => AttributeDefinition.LabelDescription;

            /// <summary>
            /// An empty text is no value; a value the property's type cannot take is an error.
            /// </summary>
            public ValidationResult Convert(object value)
            {
                if (value == null || value is string text && string.IsNullOrWhiteSpace(text))
                {
                    return new ValidationResult(null);
                }

                if (!(AttributeDefinition is DbAttributeDefinition dbAttribute))
                {
                    return new ValidationResult(value);
                }

                try
                {
                    return new ValidationResult(dbAttribute.ConvertFromDb(value is string s ? s.Trim() : value));
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
                {
                    return new ValidationResult(value, new ValueValidationError(value, Language.GetLang("LANG_INVALID_VALUE"), AttributeDefinition.Label));
                }
            }
        }
    }
}
