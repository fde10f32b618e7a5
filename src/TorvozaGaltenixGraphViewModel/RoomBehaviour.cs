/*
 * Three drawing behaviors for the diagram control share a base that stores the project, the model
 * diagram and the control. Each one overrides the link and node factory methods of the library's
 * link-nodes behavior. All three create a RequirementLink for links. They differ only in the node
 * they create: a RoomNode, a RoomLevelNode around a freshly built RoomLevel, or a TextNode.
 */
using Torvoza.Galtenix.Graph.Model;
using Torvoza.Galtenix.Graph.Properties;
using MindFusion.Diagramming.Wpf;

namespace Torvoza.Galtenix.Graph.ViewModel
{
    public abstract class BaseBehaviour : MindFusion.Diagramming.Wpf.Behaviors.LinkNodesBehavior
    {

		/// <summary>
		/// Among the shown behaviors, only RoomLevelBehaviour reads the project, which it passes to
		/// each new room level.
		/// </summary>
		protected Classes.Project _project;
		protected Torvoza.Galtenix.Graph.Model.Diagram _model_diagram;
		protected MindFusion.Diagramming.Wpf.Diagram _diagram_control;

		protected BaseBehaviour(Classes.Project p, Torvoza.Galtenix.Graph.Model.Diagram model_diagram, MindFusion.Diagramming.Wpf.Diagram control) : base(control)
        {
			this._project = p;
			this._model_diagram = model_diagram;
			this._diagram_control = control;
        }


    }

    public class RoomBehaviour : BaseBehaviour
    {
		public RoomBehaviour(Classes.Project p, Torvoza.Galtenix.Graph.Model.Diagram model_diagram, MindFusion.Diagramming.Wpf.Diagram control) : base(p, model_diagram, control)
		{
		}
	
		protected override DiagramLink CreateLink()
		{
			// Builds the link on the base behavior's Diagram property, not on the stored control
			// field.
			return new RequirementLink(Diagram);
		}
		
		protected override DiagramNode CreateNode()
		{
			// The new node gets the model diagram, not the control.
			DiagramNode node = new RoomNode(this._model_diagram);
			return node;
		}
    }

	public class RoomLevelBehaviour : BaseBehaviour
	{
		public RoomLevelBehaviour(Classes.Project p, Torvoza.Galtenix.Graph.Model.Diagram model_diagram, MindFusion.Diagramming.Wpf.Diagram control) : base(p, model_diagram, control)
		{
		}


		protected override DiagramLink CreateLink()
		{
			return new RequirementLink(Diagram);
		}

		protected override DiagramNode CreateNode()
		{
			// Each drawn node gets its own new RoomLevel, built from zero and empty values and
			// tied to the current project.
			Classes.RoomLevel newRoomLevel = new Classes.RoomLevel(0, "", _project, "", 0);

			//Create RoomLevelNode
			DiagramNode node = new RoomLevelNode(this._model_diagram, newRoomLevel);

			return node;
		}
	}

	public class TextBehaviour : BaseBehaviour
	{
		public TextBehaviour(Classes.Project p, Torvoza.Galtenix.Graph.Model.Diagram model_diagram, MindFusion.Diagramming.Wpf.Diagram control) : base(p, model_diagram, control)
		{
		}


		protected override DiagramLink CreateLink()
		{
			return new RequirementLink(Diagram);
		}

		protected override DiagramNode CreateNode()
		{
			// Unlike the other nodes, a text node takes neither the model diagram nor the project.
			DiagramNode node = new TextNode();

			return node;
		}
	}

}
