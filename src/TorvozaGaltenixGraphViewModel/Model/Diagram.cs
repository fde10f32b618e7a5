using System.Collections.ObjectModel;
using System.Linq;
using MindFusion.Diagramming.Wpf;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Graph.Model
{
    /// <summary>
    /// The planner's model diagram of one project: the room, room-level and text nodes drawn on it,
    /// the requirement links between them, and the requirements between rooms and levels.
    /// </summary>
    public class Diagram
    {
        public Diagram(Project project)
        {
            Project = project;
            Nodes = new ObservableCollection<DiagramNode>();
            Links = new ObservableCollection<RequirementLink>();
            Requirements = new ObservableCollection<Requirement>();
        }

        public Project Project { get; }

        public ObservableCollection<DiagramNode> Nodes { get; }

        public ObservableCollection<RequirementLink> Links { get; }

        public ObservableCollection<Requirement> Requirements { get; }

        /// <summary>
        /// The node standing for a requirement's end: its level, else its room; null when that end
        /// is not drawn.
        /// </summary>
        public DiagramNode NodeOf(Room room, RoomLevel level)
        {
            if (level != null)
                return Nodes.OfType<RoomLevelNode>().FirstOrDefault(n => n.RoomLevel == level);
            return Nodes.OfType<RoomNode>().FirstOrDefault(n => n.Room == room);
        }
    }
}
