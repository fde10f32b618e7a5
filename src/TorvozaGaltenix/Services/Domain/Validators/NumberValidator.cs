/*
 * Passes any value that Convert.ToDecimal can convert, with strings parsed in the current culture.
 * Non-numeric text, or a double beyond decimal range such as 1e30, gives a localized invalid
 * result; null converts to zero and passes.
 */
using Infrastructure.ORM.Attribute;
using Languages;
using System;
using System.Windows.Controls;

namespace Torvoza.Galtenix.Services.Domain.Validators
{
    public class NumberValidator
    {
        public ValidationResult Validate(AttributeDefinition property, object value)
        {
            try
            {
                Convert.ToDecimal(value);
                return ValidationResult.ValidResult;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                return new ValidationResult(false, $"'{property.Label}' {Language.GetLang("LANG_VALUE")} '{value}' {Language.GetLang("LANG_VALUE_IS_INVALID")}");
            }
        }
    }
}
