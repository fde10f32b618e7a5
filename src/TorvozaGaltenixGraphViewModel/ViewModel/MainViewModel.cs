using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using MindFusion.Diagramming.Wpf;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Graph.Model;

namespace Torvoza.Galtenix.Graph.ViewModel
{
    /// <summary>
    /// The planner's view model over one model diagram: the requirement links drawn on it and the
    /// requirements of the project that can be drawn, taken off or deleted.
    /// </summary>
    internal class MainViewModel
    {
        private readonly Model.Diagram _diagram;
        private readonly MindFusion.Diagramming.Wpf.Diagram _control;
        private readonly TreeViewViewModel _tree = new TreeViewViewModel();

        public MainViewModel(Model.Diagram diagram, MindFusion.Diagramming.Wpf.Diagram control, bool isReadOnly)
        {
            _diagram = diagram;
            _control = control;
            IsReadOnly = isReadOnly;
            TreeItems = new ObservableCollection<TreeViewItemViewModel>();
            RoomProperties = new RoomPropertiesViewModel(diagram.Project, diagram.Requirements, this);
            // Rooms are drawn with the room tool; a read-only planner draws nothing.
            if (control != null && !isReadOnly)
                control.CustomBehavior = new RoomBehaviour(diagram.Project, diagram, control);
            foreach (var node in diagram.Nodes)
                AddToTree(node);
            diagram.Nodes.CollectionChanged += OnNodesChanged;
        }

        public bool IsReadOnly { get; }

        /// <summary>The diagram control the planner draws on.</summary>
        public MindFusion.Diagramming.Wpf.Diagram DiagramControl => _control;

        /// <summary>The tree: the room levels and rooms drawn on the diagram, marked as used in it.</summary>
        public ObservableCollection<TreeViewItemViewModel> TreeItems { get; }

        /// <summary>The properties panel of the room picked in the tree or on the diagram.</summary>
        public RoomPropertiesViewModel RoomProperties { get; }

        private void OnNodesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (DiagramNode node in e.OldItems ?? new DiagramNode[0])
            {
                var data = (object)(node as RoomNode)?.Room ?? (node as RoomLevelNode)?.RoomLevel;
                TreeItems.Remove(TreeItems.FirstOrDefault(i => data != null && i.DataObject == data));
            }
            foreach (DiagramNode node in e.NewItems ?? new DiagramNode[0])
                AddToTree(node);
        }

        private void AddToTree(DiagramNode node)
        {
            TreeViewItemViewModel item = null;
            if (node is RoomNode room)
                item = new RoomItemViewModel(_tree, null, room.Room);
            else if (node is RoomLevelNode level)
                item = new RoomLevelItemViewModel(_tree, null, level.RoomLevel);
            if (item == null)
                return;
            item.IsUsedInCurrentDiagram = true;
            TreeItems.Add(item);
        }

        /// <summary>
        /// A requirement can be drawn when it is not drawn yet and both its ends are on the diagram.
        /// </summary>
        public bool CanCreateRequirementInDiagram(Requirement requirement)
        {
            return !RequirementExistsInDiagram(requirement)
                && _diagram.NodeOf(requirement.FromRoom, requirement.FromLevel) != null
                && _diagram.NodeOf(requirement.ToRoom, requirement.ToLevel) != null;
        }

        public bool RequirementExistsInDiagram(Requirement requirement)
        {
            return _diagram.Links.Any(l => l.Requirement == requirement);
        }

        public void AddRequirementToDiagram(Requirement requirement)
        {
            _diagram.Links.Add(new RequirementLink(_control)
            {
                Requirement = requirement,
                Origin = _diagram.NodeOf(requirement.FromRoom, requirement.FromLevel),
                Destination = _diagram.NodeOf(requirement.ToRoom, requirement.ToLevel)
            });
        }

        public void RemoveRequirementFromDiagram(Requirement requirement)
        {
            foreach (RequirementLink link in _diagram.Links.Where(l => l.Requirement == requirement).ToList())
                _diagram.Links.Remove(link);
        }

        /// <summary>
        /// Deletes the requirement: it leaves the diagram and stays in the project's list as deleted.
        /// </summary>
        public void RemoveRequirementLink(Requirement requirement)
        {
            RemoveRequirementFromDiagram(requirement);
            requirement.IsDeleted = true;
        }
    }
}
