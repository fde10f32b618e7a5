/*
 * Holds a planned system's label and unique id; Empty is a shared instance whose id and label are
 * both empty strings.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    public class PlannedSystemRead
    {
        public string Label { get; set; }
        public string UniqueId { get; set; }
        public static PlannedSystemRead Empty { get; } = new PlannedSystemRead { UniqueId = string.Empty, Label = string.Empty };
    }
}
