/*
 * Passes a value only if Convert.ToInt32 can convert it. Non-numeric text and out-of-range values
 * such as "3000000000" give a localized invalid result. A numeric 2.5 is rounded rather than
 * rejected, and null becomes 0 and passes.
 */
using Infrastructure.ORM.Attribute;
using Languages;
using System;
using System.Windows.Controls;

namespace Torvoza.Galtenix.Services.Domain.Validators
{
    public class IntegerValidator
    {
        public ValidationResult Validate(AttributeDefinition property, object value)
        {
            try
            {
                Convert.ToInt32(value);
                return ValidationResult.ValidResult;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                return new ValidationResult(false, $"'{property.Label}' {Language.GetLang("LANG_VALUE")} '{value}' {Language.GetLang("LANG_VALUE_IS_INVALID")}");
            }
        }
    }
}
