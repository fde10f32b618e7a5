/*
 * Read-only carrier for one attribute edit: a cell identifier, an attribute key and the raw value
 * that the validators check.
 */
namespace Torvoza.Galtenix.Services.Domain
{
    public class AttributeData
    {
        public AttributeData(string cellId, string key, object value)
        {
            CellId = cellId;
            Key = key;
            Value = value;
        }

        public string CellId { get; }
        public string Key { get; }
        public object Value { get; }
    }
}
