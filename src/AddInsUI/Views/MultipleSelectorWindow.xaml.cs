/*
 * WPF window code-behind whose constructor only loads the layout declared in its XAML.
 */
#region

using System.Windows;

#endregion

namespace AddIns.UI.Views
{
    public partial class MultipleSelectorWindow : Window
    {
        public MultipleSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
