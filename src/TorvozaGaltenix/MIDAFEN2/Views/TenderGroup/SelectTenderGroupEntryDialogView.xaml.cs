/*
 * Dialog window whose OK and Cancel buttons do nothing but fire public weak events; the subscriber
 * decides what follows, including closing the window.
 */
using System.Windows;
using Frontend.WPF.Dialogs;
using Frontend.WPF.View;

namespace Torvoza.Galtenix.MIDAFEN2.Views.TenderGroup
{
    /// <summary>
    /// Interaction logic for SelectTenderGroupEntryDialogView.xaml
    /// </summary>
    public partial class SelectTenderGroupEntryDialogView : DialogWindow, IView
    {
        /// <summary>
        /// Public fields, so a view model can subscribe to them directly.
        /// </summary>
        public Frontend.Infrastructure.Notification.WeakEvent OK = new Frontend.Infrastructure.Notification.WeakEvent();
        public Frontend.Infrastructure.Notification.WeakEvent Cancel = new Frontend.Infrastructure.Notification.WeakEvent();

        public SelectTenderGroupEntryDialogView(Window owner) : base(owner)
        {
            InitializeComponent();
        }
        private void ButtonOK_OnClick(object sender, RoutedEventArgs e)
        {
            OK.Fire();
        }

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Cancel.Fire();
        }
    }
}
