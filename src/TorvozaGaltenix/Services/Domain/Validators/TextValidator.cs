/*
 * Accepts every value, including null, without inspecting the value or the attribute.
 */
using Infrastructure.ORM.Attribute;
using System.Windows.Controls;

namespace Torvoza.Galtenix.Services.Domain.Validators
{
    public class TextValidator
    {
        public ValidationResult Validate(AttributeDefinition property, object value)
        {
            return ValidationResult.ValidResult;
        }
    }
}
