/*
 * A user control that acts as an IView: its DataContext is set only through the interface, and it
 * hands out its own Dispatcher for marshalling.
 */
using Frontend.WPF.View;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Desktop.Common.Files
{
    /// <summary>
    /// Interaction logic for FilePropertyView.xaml
    /// </summary>
    public partial class FilePropertyView : UserControl, IView
    {
        public FilePropertyView()
        {
            InitializeComponent();
        }

        object IView.DataContext { set => this.DataContext = value; }
        Dispatcher IView.Dispatcher => this.Dispatcher;
    }
}
