/*
 * A user control whose code only loads its XAML, so all layout and bindings come from the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Desktop.Common.Files
{
    /// <summary>
    /// Interaction logic for FileResponsibilitySelector.xaml
    /// </summary>
    public partial class FileResponsibilitySelector : UserControl
    {
        public FileResponsibilitySelector()
        {
            InitializeComponent();
        }
    }
}
