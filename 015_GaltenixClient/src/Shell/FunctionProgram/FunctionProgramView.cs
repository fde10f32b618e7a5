using System.Windows.Controls;
using Desktop.Rooms.FunctionProgram;
using Frontend.Infrastructure.DI;

namespace Galtenix.Client.Shell.FunctionProgram
{
    /// <summary>
    /// The function-programme main view: shows the function-programme pane over its view model.
    /// </summary>
    public class FunctionProgramView : UserControl
    {
        public FunctionProgramView()
        {
            Content = Container.Instance.Get<FunctionProgramViewModel>().View;
        }
    }
}
