using MindFusion.Diagramming.Wpf;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Graph.Model
{
    /// <summary>
    /// A room drawn on the model diagram; a node drawn without a room gets a new room of the
    /// diagram's project.
    /// </summary>
    public class RoomNode : DiagramNode
    {
        public RoomNode(Diagram diagram) : this(diagram, new Room(0, diagram.Project))
        {
        }

        public RoomNode(Diagram diagram, Room room)
        {
            Room = room;
            diagram.Nodes.Add(this);
        }

        public Room Room { get; }
    }

    /// <summary>
    /// A room level drawn on the model diagram.
    /// </summary>
    public class RoomLevelNode : DiagramNode
    {
        public RoomLevelNode(Diagram diagram, RoomLevel roomLevel)
        {
            RoomLevel = roomLevel;
            diagram.Nodes.Add(this);
        }

        public RoomLevel RoomLevel { get; }
    }

    /// <summary>
    /// A free text on the diagram; it belongs to no room, level or project.
    /// </summary>
    public class TextNode : DiagramNode
    {
    }
}
