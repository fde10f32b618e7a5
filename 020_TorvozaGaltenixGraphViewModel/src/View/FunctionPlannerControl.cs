using System.Windows.Controls;
using Domain;
using Frontend.Infrastructure.DI;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Graph.ViewModel;

namespace Torvoza.Galtenix.Graph.View
{
    /// <summary>
    /// The graphical planner's main view: the planner over a model diagram of the current project,
    /// read-only for users without room write rights (the diagram control is a stand-in that draws
    /// nothing, see stubs/MindFusion.Diagramming.Wpf).
    /// </summary>
    public class FunctionPlannerControl : UserControl
    {
        public FunctionPlannerControl()
        {
            var project = (Project)ProjectBase.CurrentInstance;
            DataContext = new MainViewModel(new Model.Diagram(project), new MindFusion.Diagramming.Wpf.Diagram(),
                !Container.Instance.Get<IUserPermission>().RoomRights.HasWritePermission());
        }
    }
}
