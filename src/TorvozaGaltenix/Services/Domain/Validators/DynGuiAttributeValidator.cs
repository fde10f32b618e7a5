/*
 * Picks a validator by the dynamic-GUI field's data type and returns its verdict on the submitted
 * value. The six validators hold no state and are created once in the constructor, so one instance
 * serves many calls. The attribute must be a RelatedDbAttributeDefinitionProxy whose related
 * definition is an IDynGuiAttributeDefinition; any other attribute makes the casts throw.
 */
using Infrastructure;
using Infrastructure.DynGUI;
using Infrastructure.ORM.Attribute;
using System.Windows.Controls;

namespace Torvoza.Galtenix.Services.Domain.Validators
{
    public class DynGuiAttributeValidator
    {
        private readonly BooleanValidator booleanValidator;
        private readonly ButtonValidator buttonValidator;
        private readonly ComboBoxValidator comboBoxValidator;
        private readonly NumberValidator numberValidator;
        private readonly RichTextValidator richTextValidator;
        private readonly TextValidator textValidator;

        public DynGuiAttributeValidator()
        {
            booleanValidator = new BooleanValidator();
            buttonValidator = new ButtonValidator();
            comboBoxValidator = new ComboBoxValidator();
            numberValidator = new NumberValidator();
            richTextValidator = new RichTextValidator();
            textValidator = new TextValidator();
        }

        public ValidationResult Validate(AttributeDefinition attribute, AttributeData data)
        {
            var element = (IDynGuiAttributeDefinition)((RelatedDbAttributeDefinitionProxy)attribute).RelatedObjectDefinition;
            switch (element.Field.Type)
            {
                // Checkbox and label fields share the button rule and are always rejected;
                // checkbox values never reach the boolean check, which only Yesorno uses.
                case FieldDataType.Button:
                case FieldDataType.Checkbox:
                case FieldDataType.Label:
                    return buttonValidator.Validate(attribute, data.Value);

                case FieldDataType.Combobox:
                    return comboBoxValidator.Validate(attribute, data.Value);

                // These four types go to TextValidator, which accepts any value, so none of them
                // is format-checked.
                case FieldDataType.Datetime:
                case FieldDataType.Email:
                case FieldDataType.Multiedit:
                case FieldDataType.Url:
                    return textValidator.Validate(attribute, data.Value);

                case FieldDataType.Hmtledit:
                    return richTextValidator.Validate(attribute, data.Value);

                case FieldDataType.Number:
                    return numberValidator.Validate(attribute, data.Value);

                case FieldDataType.Yesorno:
                    return booleanValidator.Validate(attribute, data.Value);

                // Any other field type fails with an unlocalized message that names the type.
                default:
                    return new ValidationResult(false, $"Invalid field data type: {element.Field.Type}");
            }
        }
    }
}
