/*
 * Code-behind for the row control that LogDialogPropertyViewModel creates and uses as its view.
 */
using System.Windows.Controls;

namespace Torvoza.Galtenix.View.LogDialog
{
    /// <summary>
    /// Interaction logic for LogDialogPropertyRow.xaml
    /// </summary>
    public partial class LogDialogPropertyRow : UserControl
    {
        public LogDialogPropertyRow()
        {
            InitializeComponent();
        }
    }
}
