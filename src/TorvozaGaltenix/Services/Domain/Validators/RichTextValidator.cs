/*
 * Always fails, whatever the value, with a localized message saying formatted-text fields cannot
 * be updated.
 */
using Infrastructure.ORM.Attribute;
using Languages;
using System.Windows.Controls;

namespace Torvoza.Galtenix.Services.Domain.Validators
{
    public class RichTextValidator
    {

        public ValidationResult Validate(AttributeDefinition property, object value)
        {
            return new ValidationResult(false, $"'{property.Label}' {Language.GetLang("LANG_CAN_NOT_UPDATE_FORMATTED_TEXT_FIELD")}");
        }
    }
}
