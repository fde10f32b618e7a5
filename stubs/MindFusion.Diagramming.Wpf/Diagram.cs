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
