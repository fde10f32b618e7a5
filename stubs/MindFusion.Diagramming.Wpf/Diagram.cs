// Stands in for MindFusion.Diagramming.Wpf (a diagram control no registry serves here): a plain
// object (no WPF control) that keeps the nodes and links the code puts into it; it draws nothing.
using System.Collections.ObjectModel;

namespace MindFusion.Diagramming.Wpf
{
    public class Diagram
    {
        public Diagram()
        {
            Nodes = new DiagramNodeCollection();
            Links = new DiagramLinkCollection();
        }

        public DiagramNodeCollection Nodes { get; }

        public DiagramLinkCollection Links { get; }

        /// <summary>The behaviour that turns the user's drawing gestures into nodes and links.</summary>
        public Behaviors.BehaviorBase CustomBehavior { get; set; }

        /// <summary>
        /// Stands in for the gesture that draws a node on the canvas: the behaviour makes the node and
        /// the diagram keeps it; null when no behaviour draws.
        /// </summary>
        public DiagramNode DrawNode()
        {
            var node = CustomBehavior?.DrawNode();
            if (node != null)
                Nodes.Add(node);
            return node;
        }
    }

    public abstract class DiagramItem
    {
        protected DiagramItem()
        {
        }

        protected DiagramItem(Diagram parent)
        {
            Parent = parent;
        }

        public Diagram Parent { get; internal set; }
    }

    public class DiagramNode : DiagramItem
    {
        public DiagramNode()
        {
        }

        public DiagramNode(Diagram parent) : base(parent)
        {
        }
    }

    public class DiagramLink : DiagramItem
    {
        public DiagramLink()
        {
        }

        public DiagramLink(Diagram parent) : base(parent)
        {
        }

        public DiagramNode Origin { get; set; }

        public DiagramNode Destination { get; set; }
    }

    public class DiagramNodeCollection : Collection<DiagramNode>
    {
    }

    public class DiagramLinkCollection : Collection<DiagramLink>
    {
    }
}
