/*
 * Code-behind for a user control that shows import instance properties; its constructor only loads
 * the XAML layout.
 */
using System.Windows.Controls;

namespace Integration.IFCImport.Systems.View
{
    /// <summary>
    /// Interaction logic for ImportInstancePropertiesView.xaml
    /// </summary>
    public partial class ImportInstancePropertiesView : UserControl
    {
        public ImportInstancePropertiesView()
        {
            InitializeComponent();
        }
    }
}
