/*
 * Checks a combo-box value against the field's allowed entries. The attribute must be a
 * RelatedDbAttributeDefinitionProxy whose related definition is an IDynGuiAttributeDefinition, or
 * the casts throw. An empty entry list rejects any update.
 */
using Infrastructure.DynGUI;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Languages;
using System.Linq;
using System.Windows.Controls;

namespace Torvoza.Galtenix.Services.Domain.Validators
{
    public class ComboBoxValidator
    {
        public ValidationResult Validate(AttributeDefinition property, object value)
        {
            var element = (IDynGuiAttributeDefinition)((RelatedDbAttributeDefinitionProxy)property).RelatedObjectDefinition;
            // Fields with GuiNumber 6 skip the list check and always pass.
            if (element.Field.GuiNumber == 6)
            {
                return ValidationResult.ValidResult;
            }

            var collection = element.Field.DataEnumCollection;
            if (collection.IsNullOrEmpty())
            {
                return new ValidationResult(false, $"'{property.Label}' {Language.GetLang("LANG_CAN_NOT_UPDATE_PROPERTY")}");
            }

            var stringValue = System.Convert.ToString(value);
            // Both sides are trimmed and compared case-sensitively, so " Red " matches "Red" but
            // "red" does not; a matching entry that is itself empty still counts as invalid.
            if (string.IsNullOrEmpty((string)collection.FirstOrDefault(v => ((string)v).Trim().Equals(stringValue.Trim()))))
            {
                return new ValidationResult(false, $"'{property.Label}' {Language.GetLang("LANG_VALUE")} '{value}' {Language.GetLang("LANG_VALUE_IS_INVALID")}");
            }
            return ValidationResult.ValidResult;
        }
    }
}
