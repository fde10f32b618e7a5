using System.Windows.Controls;

namespace Integration.IFCImport.Systems.View
{
    /// <summary>
    /// Interaction logic for MidafenImportView.xaml
    /// </summary>
    public partial class MidafenImportView : UserControl
    {
        /// <summary>
        /// Holds no logic of its own; all behaviour comes from the XAML.
        /// </summary>
        public MidafenImportView()
        {
            InitializeComponent();
        }
    }
}
