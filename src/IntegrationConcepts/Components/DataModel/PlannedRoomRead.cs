/*
 * Holds a planned room's label, unique id and existence flag; Empty is a shared instance with an
 * empty id that is not existing.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    public class PlannedRoomRead
    {
        public string Label { get; set; }
        public string UniqueId { get; set; }
        public bool IsExisting { get; set; }

        public static PlannedRoomRead Empty { get; } = new PlannedRoomRead { UniqueId = string.Empty, IsExisting = false };
    }
}
