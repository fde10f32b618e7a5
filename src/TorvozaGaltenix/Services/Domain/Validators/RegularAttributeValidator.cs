/*
 * Checks a value for an ordinary attribute by its AttributeType.DataType, handing it to one of
 * four stateless validators created in the constructor. Unlike DynGuiAttributeValidator, it needs
 * no proxy cast, because the type is read straight from the attribute.
 */
using Infrastructure.ORM.Attribute;
using System.Windows.Controls;

namespace Torvoza.Galtenix.Services.Domain.Validators
{
    public class RegularAttributeValidator
    {
        private readonly BooleanValidator booleanValidator;
        private readonly IntegerValidator integerValidator;
        private readonly NumberValidator numberValidator;
        private readonly TextValidator textValidator;

        public RegularAttributeValidator()
        {
            booleanValidator = new BooleanValidator();
            integerValidator = new IntegerValidator();
            numberValidator = new NumberValidator();
            textValidator = new TextValidator();
        }

        public ValidationResult Validate(AttributeDefinition attribute, AttributeData data)
        {
            switch (attribute.AttributeType.DataType)
            {
                case Infrastructure.AttributeDataType.Int:
                    return integerValidator.Validate(attribute, data.Value);

                case Infrastructure.AttributeDataType.Bool:
                    return booleanValidator.Validate(attribute, data.Value);

                // Decimal and Double attributes share the decimal conversion, so a Double value
                // beyond decimal range, such as 1e30, is rejected.
                case Infrastructure.AttributeDataType.Decimal:
                case Infrastructure.AttributeDataType.Double:
                    return numberValidator.Validate(attribute, data.Value);

                case Infrastructure.AttributeDataType.String:
                    return textValidator.Validate(attribute, data.Value);

                // Any other data type fails with an unlocalized message that names it.
                default:
                    return new ValidationResult(false, $"Invalid attribute data type: {attribute.AttributeType.DataType}");
            }
        }
    }
}
