/*
 * Read-only text for the inherited, overwritten and remove-overwritten value labels.
 */
namespace Desktop.Common.OverwrittenData.ViewModels {
    public interface IHeaderLabels {
        string InheritedValue { get; }
        string OverwrittenValue { get; }
        string RemoveOverwrittenValue { get; }
    }
}
