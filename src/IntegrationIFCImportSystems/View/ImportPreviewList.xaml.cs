using System.Windows.Controls;

namespace Integration.IFCImport.Systems.View
{
    /// <summary>
    /// Interaction logic for ImportPreviewList.xaml
    /// </summary>
    public partial class ImportPreviewList : UserControl
    {
        /// <summary>
        /// The only named element is the ListView called PreviewList.
        /// </summary>
        public ImportPreviewList()
        {
            InitializeComponent();
        }
    }
}
