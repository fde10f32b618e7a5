/*
 * Code-behind for a standalone window used to select an import configuration; its constructor only
 * loads its XAML layout.
 */
using System.Windows;

namespace Integration.IFCImport.Systems.View
{
    /// <summary>
    /// Interaction logic for SelectImportConfigurationView.xaml
    /// </summary>
    public partial class SelectImportConfigurationView : Window
    {
        public SelectImportConfigurationView()
        {
            InitializeComponent();
        }
    }
}
