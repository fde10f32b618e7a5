/*
 * A dialog window that acts as an IView: its DataContext can only be set through the interface,
 * and every Closing event of the window is passed on to subscribers of the DialogClosing weak
 * event.
 */
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Dialogs;
using Frontend.WPF.View;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Desktop.Common.Files
{
    /// <summary>
    /// Interaction logic for FileDialogView.xaml
    /// </summary>
    public partial class FileDialogView : DialogWindow, IView
    {
        public WeakEvent DialogClosing { get; set; } = new WeakEvent();

        public FileDialogView(Window owner) : base(owner)
        {
            InitializeComponent();
            // Subscribers are told before the close completes, but Fire passes no arguments, so
            // they cannot cancel it.
            Closing += WhenClosing;
        }

        private void WhenClosing(object sender, CancelEventArgs e)
        {
            DialogClosing.Fire();
        }

        object IView.DataContext { set => this.DataContext = value; }
        Dispatcher IView.Dispatcher => this.Dispatcher;
    }
}
