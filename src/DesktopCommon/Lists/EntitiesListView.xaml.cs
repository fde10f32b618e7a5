/*
 * Code-behind for the list user control that plugs the WPF control into the IView abstraction.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using Frontend.WPF.View;

namespace Desktop.Common.Lists
{
    public partial class EntitiesListView : UserControl, IView
    {
        public EntitiesListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only on IView, forwarding straight to the control's DataContext.
        /// </summary>
        object IView.DataContext
        {
            set => DataContext = value;
        }

        Dispatcher IView.Dispatcher => Dispatcher;
    }
}
