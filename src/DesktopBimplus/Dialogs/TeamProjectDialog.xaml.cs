using System.Windows.Controls;

namespace Desktop.Bimplus.Dialogs
{
    /// <summary>
    /// Interaction logic for TeamProjectDialog.xaml
    /// </summary>
    public partial class TeamProjectDialog : UserControl
    {
        /// <summary>
        /// Its DataContext is its TeamProjectViewModel, which the dialog service casts to.
        /// </summary>
        public TeamProjectDialog(TeamProjectViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
