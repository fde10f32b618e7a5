/*
 * Code-behind for the viewer pane's user control. It raises ViewerLoaded when the viewer form
 * loads and implements IView by forwarding DataContext and exposing the control's Dispatcher.
 */
using Integration.IfcViewer;

#region

using System.Windows;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using System.Windows.Controls;
using System.Windows.Threading;

#endregion

namespace Desktop.Ifc
{
    /// <summary>
    ///     Interaction logic for IfcViewerView.xaml
    /// </summary>
    public partial class IfcViewerView : UserControl, IView
    {
        public IfcViewerView()
        {
            // Created before InitializeComponent so the event exists before any XAML handler can
            // fire it.
            ViewerLoaded = new WeakEvent();
            InitializeComponent();
        }
        public WeakEvent ViewerLoaded
        {
            get; set;
        }

        private void OnViewerFormLoaded(object sender, RoutedEventArgs e)
        {
            ViewerLoaded.Fire();
        }

        #region IView Members

        object IView.DataContext
        {
            set { DataContext = value; }
        }

        Dispatcher IView.Dispatcher
        {
            get { return Dispatcher; }
        }

        #endregion
    }
}
