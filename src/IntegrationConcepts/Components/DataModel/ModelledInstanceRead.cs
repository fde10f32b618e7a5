/*
 * Holds a modelled instance's label, existence flag and unique id; the shared Empty instance has
 * an empty id and is not existing.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    public class ModelledInstanceRead
    {
        public string Label { get; set; }
        public bool IsExisting { get; set; }
        public string UniqueId { get; set; }

        public static ModelledInstanceRead Empty { get; } = new ModelledInstanceRead { UniqueId = string.Empty, IsExisting = false };
    }
}
