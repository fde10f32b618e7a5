/*
 * Holds a planned occurrence's label, gross quantity, existence flag and unique id; Empty is a
 * shared instance with an empty id that is not existing.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    public class PlannedOccurrenceRead
    {
        public string Label { get; set; }
        public int GrossQuantity { get; set; }
        public bool IsExisting { get; set; }
        public string UniqueId { get; set; }

        public static PlannedOccurrenceRead Empty { get; } = new PlannedOccurrenceRead { UniqueId = string.Empty, IsExisting = false };
    }
}
