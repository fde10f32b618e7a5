using MindFusion.Diagramming.Wpf;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Graph.Model
{
    /// <summary>
    /// A requirement between two rooms, or a room and a room level: each end is a level when one is
    /// set, else a room. A deleted requirement stays in the list with IsDeleted set.
    /// </summary>
    public class Requirement
    {
        public Room FromRoom { get; set; }

        public RoomLevel FromLevel { get; set; }

        public Room ToRoom { get; set; }

        public RoomLevel ToLevel { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// Both ends' labels, from end first.
        /// </summary>
        public string LongLabel => EndLabel(FromRoom, FromLevel) + " / " + EndLabel(ToRoom, ToLevel);

        private static string EndLabel(Room room, RoomLevel level)
        {
            if (level != null)
                return level.Label;
            return room == null ? "" : room.Label;
        }
    }

    /// <summary>
    /// A link drawn between two nodes of the diagram control; it shows one requirement.
    /// </summary>
    public class RequirementLink : DiagramLink
    {
        public RequirementLink(MindFusion.Diagramming.Wpf.Diagram parent) : base(parent)
        {
        }

        public Requirement Requirement { get; set; }
    }
}
