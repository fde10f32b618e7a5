using System.Linq;
using System.Windows.Controls;
using Desktop.Rooms.FunctionProgram;
using Domain;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;

namespace Galtenix.Client.Shell.FunctionProgram
{
    /// <summary>
    /// The function-programme main view: shows the function-programme pane over its view model, and
    /// makes the current project the ProjectEntity selection of the view's scope, so the chosen
    /// group's form shows that project's values.
    /// </summary>
    public class FunctionProgramView : UserControl
    {
        public FunctionProgramView()
        {
            Content = Container.Instance.Get<FunctionProgramViewModel>().View;
            var projectId = Container.Instance.Get<IProject>().Id;
            var project = Container.Instance.Get<IDbItemBuilderFactory>().Get<ProjectEntity>()
                .Filter(f => f.Where(p => p.Id).IsEqualTo(projectId)).Get().FirstOrDefault();
            if (project != null)
            {
                Container.Instance.Get<Mediator>().For<ProjectEntity>().Selection.Set(project);
            }
        }
    }
}
