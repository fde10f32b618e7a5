using System.Linq;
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

        public MainViewModel(Model.Diagram diagram, MindFusion.Diagramming.Wpf.Diagram control, bool isReadOnly)
        {
            _diagram = diagram;
            _control = control;
            IsReadOnly = isReadOnly;
        }

        public bool IsReadOnly { get; }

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
