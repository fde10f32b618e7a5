/*
 * The main import dialog window, owned by the window passed in and exposed to callers through
 * IView.
 */
using System.Windows;
using System.Windows.Threading;
using Frontend.WPF.Dialogs;
using Frontend.WPF.View;

namespace Integration.IFCImport.Systems.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DialogWindow, IView
    {
        public MainWindow(Window dialogOwner)
            : base(dialogOwner)
        {
            InitializeComponent();
        }

        #region IView

        /// <summary>
        /// The explicit IView members forward to the window's own DataContext and Dispatcher, so
        /// code that holds only an IView can set the view model and reach the UI thread.
        /// </summary>
        object IView.DataContext
        {
            set
            {
                DataContext = value;
            }
        }
        Dispatcher IView.Dispatcher
        {
            get
            {
                return Dispatcher;
            }
        }

        #endregion
    }
}
