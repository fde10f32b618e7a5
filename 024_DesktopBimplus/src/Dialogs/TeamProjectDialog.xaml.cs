using System.Windows.Controls;

namespace Desktop.Bimplus.Dialogs
{
    /// <summary>
    /// Interaction logic for TeamProjectDialog.xaml
    /// </summary>
    public partial class TeamProjectDialog : UserControl
    {
        /// <summary>
        /// Its DataContext must be a TeamProjectViewModel, which the dialog service casts to.
        /// </summary>
        public TeamProjectDialog()
        {
            this.InitializeComponent();
        }
    }
}
