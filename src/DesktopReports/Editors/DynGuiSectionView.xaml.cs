using System.Windows.Controls;

namespace Desktop.Reports.Editors
{
    /// <summary>
    /// Interaction logic for DynGuiSectionView.xaml
    /// </summary>
    public partial class DynGuiSectionView : UserControl
    {
        /// <summary>
        /// Code-behind only; the view's logic lives in DynGuiSectionViewModel.
        /// </summary>
        public DynGuiSectionView()
        {
            InitializeComponent();
        }
    }
}
