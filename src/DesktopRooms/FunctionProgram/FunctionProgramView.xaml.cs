using System.Threading.Tasks;
using Frontend.WPF.View;
using Frontend.WPF.ViewModels;

namespace Desktop.Rooms.FunctionProgram
{
    /// <summary>
    /// The function-programme pane: the groups of the programme and the form of the chosen one.
    /// Its view model is activated when the pane is shown (which first sets the pane title).
    /// </summary>
    public partial class FunctionProgramView : IView
    {
        public FunctionProgramView()
        {
            InitializeComponent();
            Loaded += async (s, e) => await ((DataContext as ViewModel)?.ActivateAsync() ?? Task.CompletedTask);
            Unloaded += async (s, e) => await ((DataContext as ViewModel)?.DeactivateAsync() ?? Task.CompletedTask);
        }
    }
}
