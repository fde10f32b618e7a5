/*
 * Checks that an imported value is one of the options the attribute gives for the target item:
 * null is let through, a match is accepted, anything else gets an error listing the allowed
 * options.
 */
using System.Linq;
using Integration.Concepts.Import.Errors;
using Infrastructure.Extensions;
using Infrastructure.ORM;

namespace Integration.Concepts.Import.Validators
{
    public class ValidOptionFromOptionsAttributeValidator : IImportValidator
    {
        private readonly IHasOptionsAttribute forAttribute;

        public ValidOptionFromOptionsAttributeValidator(IHasOptionsAttribute forAttribute)
        {
            this.forAttribute = forAttribute;

            allowEmpty = true; // is always true, since its a non-required field.
        }
        private readonly bool allowEmpty;

        public ValidationResult Validate(object valueToSet, object onItem)
        {
            // Important in this validator, because we need to allow empty
            if (valueToSet == null && allowEmpty)
            {
                return new ValidationResult(null);
            }

            // Options are fetched for each item, so the allowed set can differ between imported
            // items.
            var options = forAttribute.GetOptions(onItem).AsList();
            // Static object.Equals tolerates null options and defers to each option's own Equals.
            if (options.Any(x => Equals(x, valueToSet)))
            {
                return new ValidationResult(valueToSet);
            }

            // Database items are listed by object id, others by ToString, e.g. options 1 and 2
            // give "1, 2".
            var possibilities = string.Join(", ", options.Select(v => v is DbParametricItem ? (object)((DbParametricItem)v).GetObjectId() : v.ToString()));
            // Empty when there are no options, so a message without possibilities is used.
            if (string.IsNullOrEmpty(possibilities))
            {
                return new ValidationResult(valueToSet, new ValueValidationError(valueToSet, Languages.Language.GetLang("LANG_NOT_A_VALID_OPTION_NONE_DEFINED"), string.Empty));
            }
            return new ValidationResult(valueToSet, new ValueValidationError(valueToSet, $"{Languages.Language.Get("LANG_NOT_A_VALID_OPTION")} {possibilities}", string.Empty));
        }
    }
}
