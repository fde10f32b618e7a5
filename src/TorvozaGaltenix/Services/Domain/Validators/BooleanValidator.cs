/*
 * Passes any value that Convert.ToBoolean accepts. Only FormatException becomes a localized
 * invalid result, so "true" and 1 pass while "yes" fails.
 */
using Infrastructure.ORM.Attribute;
using Languages;
using System;
using System.Windows.Controls;

namespace Torvoza.Galtenix.Services.Domain.Validators
{
    public class BooleanValidator
    {
        public ValidationResult Validate(AttributeDefinition property, object value)
        {
            try
            {
                // A null value converts to false and passes.
                Convert.ToBoolean(value);
                return ValidationResult.ValidResult;
            }
            catch (FormatException)
            {
                return new ValidationResult(false, $"'{property.Label}' {Language.GetLang("LANG_VALUE")} '{value}' {Language.GetLang("LANG_VALUE_IS_INVALID")}");
            }
        }
    }
}
