/*
 * Code-behind for a dialog whose button handler sets DialogResult to true and closes it, so
 * ShowDialog returns true.
 */
using System.Windows;

namespace Torvoza.Galtenix.View
{
    public partial class DynamicExcelImportDialog : Window
    {
        public DynamicExcelImportDialog()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
