using System.Windows.Controls;

namespace Desktop.Common.Images.Dialogs
{
    /// <summary>
    /// Interaction logic for ImageImportDialog.xaml
    /// </summary>
    public partial class ImageImportDialog : UserControl
    {
        /// <summary>
        /// Only loads its XAML.
        /// </summary>
        public ImageImportDialog()
        {
            InitializeComponent();
        }
    }
}
