/*
 * Code-behind for a plain window that only loads its XAML.
 */
using System.Windows;


namespace Torvoza.Galtenix.View
{
    public partial class NumberNameDialog : Window
    {
        public NumberNameDialog()
        {
            InitializeComponent();
        }
    }
}
