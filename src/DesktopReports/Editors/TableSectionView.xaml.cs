using System.Windows.Controls;

namespace Desktop.Reports.Editors
{
    /// <summary>
    /// Interaction logic for TableSectionView.xaml
    /// </summary>
    public partial class TableSectionView : UserControl
    {
        /// <summary>
        /// Code-behind only; the view's logic lives in TableSectionViewModel.
        /// </summary>
        public TableSectionView()
        {
            InitializeComponent();
        }
    }
}
