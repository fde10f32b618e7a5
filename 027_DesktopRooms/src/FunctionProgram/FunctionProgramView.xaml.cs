using Frontend.WPF.View;

namespace Desktop.Rooms.FunctionProgram
{
    /// <summary>
    /// The function-programme pane: the groups of the programme and the form of the chosen one.
    /// </summary>
    public partial class FunctionProgramView : IView
    {
        public FunctionProgramView()
        {
            InitializeComponent();
        }
    }
}
