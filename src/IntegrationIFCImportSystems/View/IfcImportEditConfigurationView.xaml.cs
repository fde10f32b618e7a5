/*
 * Code-behind for a dialog window used to edit an import configuration; its constructor only loads
 * the XAML-defined layout.
 */
using System.Windows.Controls;
using Frontend.WPF.Dialogs;

namespace Integration.IFCImport.Systems.View
{
    /// <summary>
    /// Interaction logic for IfcImportEditConfigurationView.xaml
    /// </summary>
    public partial class IfcImportEditConfigurationView : DialogWindow
    {
        public IfcImportEditConfigurationView()
        {
            InitializeComponent();
        }
    }
}
