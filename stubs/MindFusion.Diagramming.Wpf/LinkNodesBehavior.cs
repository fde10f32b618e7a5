// Stands in for MindFusion.Diagramming.Wpf.Behaviors (diagram drawing tools): a behaviour bound to a
// diagram that makes the nodes and links a drawing gesture creates, through CreateNode/CreateLink.
namespace MindFusion.Diagramming.Wpf.Behaviors
{
    public abstract class BehaviorBase
    {
        protected BehaviorBase(Diagram diagram)
        {
            Diagram = diagram;
        }

        public Diagram Diagram { get; }

        internal virtual DiagramNode DrawNode() => null;
    }

    public class LinkNodesBehavior : BehaviorBase
    {
        public LinkNodesBehavior(Diagram diagram) : base(diagram)
        {
        }

        internal override DiagramNode DrawNode() => CreateNode();

        protected virtual DiagramNode CreateNode() => new DiagramNode(Diagram);

        protected virtual DiagramLink CreateLink() => new DiagramLink(Diagram);
    }
}
