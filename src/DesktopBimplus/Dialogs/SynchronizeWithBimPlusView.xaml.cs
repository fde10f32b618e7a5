/*
 * A WPF view for the synchronization dialog that exposes its DataContext setter and Dispatcher
 * through IView.
 */
using Frontend.WPF.View;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Desktop.Bimplus.Dialogs
{
    /// <summary>
    /// Interaction logic for SynchronizeWithBimPlusView.xaml
    /// </summary>
    public partial class SynchronizeWithBimPlusView : UserControl, IView
    {
        public SynchronizeWithBimPlusView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The explicit IView member forwards to the control's own DataContext.
        /// </summary>
        object IView.DataContext
        {
            set => this.DataContext = value;
        }

        Dispatcher IView.Dispatcher => this.Dispatcher;
    }
}
