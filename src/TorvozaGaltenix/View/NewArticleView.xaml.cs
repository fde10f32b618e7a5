/*
 * Code-behind for a DialogWindow-based view that only loads its XAML.
 */
using System.Windows.Controls;
using Frontend.WPF.Dialogs;

namespace Torvoza.Galtenix.View
{
    public partial class NewArticleView : DialogWindow
    {
        public NewArticleView()
        {
            InitializeComponent();
        }
    }
}
