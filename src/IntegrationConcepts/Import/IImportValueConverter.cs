using Integration.Concepts.Import.Errors;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// Turns an imported value into the value the attribute stores.
    /// </summary>
    public interface IImportValueConverter
    {
        ValidationResult Convert(object value);
    }
}
