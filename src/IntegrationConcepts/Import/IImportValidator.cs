using Integration.Concepts.Import.Errors;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// Checks a converted value before it is set on the item.
    /// </summary>
    public interface IImportValidator
    {
        ValidationResult Validate(object valueToSet, object onItem);
    }
}
