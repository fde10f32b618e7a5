/*
 * Holds a modelled room's unique id and description; Empty is one shared instance with an empty
 * id.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    public class ModelledRoomRead
    {
        public string UniqueId { get; set; }
        public string Description { get; set; }

        public static ModelledRoomRead Empty { get; } = new ModelledRoomRead { UniqueId = string.Empty };
    }
}
