using Frontend.WPF.View;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Desktop.Common.Property
{
    /// <summary>
    /// The view of a property pane: its status message over the view of what it shows.
    /// </summary>
    public partial class PropertyPanelView : UserControl, IView
    {
        public PropertyPanelView()
        {
            InitializeComponent();
        }

        object IView.DataContext { set => this.DataContext = value; }
        Dispatcher IView.Dispatcher => this.Dispatcher;
    }
}
