using System.Windows.Controls;

namespace AddIns.UI.Logging
{
    /// <summary>
    ///     Interaction logic for SyncLogView.xaml
    /// </summary>
    public partial class SyncLogView : UserControl
    {
        public SyncLogView()
        {
            // Builds the tree from SyncLogView.xaml; GridListView is null until this runs.
            InitializeComponent();
        }
    }
}
