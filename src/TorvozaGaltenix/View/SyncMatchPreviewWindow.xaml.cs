/*
 * Code-behind for a preview window whose cancel handler closes it without setting a dialog result.
 */
using System.Windows;
using System.Windows.Controls;


namespace Torvoza.Galtenix.View
{
    public partial class SyncMatchPreviewWindow : Window
    {
        public SyncMatchPreviewWindow()
        {
            InitializeComponent();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
