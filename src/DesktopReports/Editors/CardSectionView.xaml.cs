using System.Windows.Controls;

namespace Desktop.Reports.Editors
{
    /// <summary>
    /// Interaction logic for CardSectionView.xaml
    /// </summary>
    public partial class CardSectionView : UserControl
    {
        /// <summary>
        /// Code-behind only; the view's logic lives in CardSectionViewModel.
        /// </summary>
        public CardSectionView()
        {
            InitializeComponent();
        }
    }
}
