/*
 * Code-behind for the lost-connection window; InitializeComponent loads its XAML layout.
 */
using Frontend.WPF.Dialogs;
using System.Windows.Controls;

namespace Desktop.Common.Connection
{
    public partial class ServerDisconnectedDialog : DialogWindow
    {
        public ServerDisconnectedDialog()
        {
            InitializeComponent();
        }
    }
}
