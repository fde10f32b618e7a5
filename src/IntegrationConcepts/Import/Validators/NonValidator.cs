using Integration.Concepts.Import.Errors;

namespace Integration.Concepts.Import.Validators
{
    /// <summary>
    /// Accepts every converted value as it is.
    /// </summary>
    public class NonValidator : IImportValidator
    {
        public ValidationResult Validate(object valueToSet, object onItem)
        {
            return new ValidationResult(valueToSet);
        }
    }
}
