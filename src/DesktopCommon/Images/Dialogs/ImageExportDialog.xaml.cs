using System.Windows.Controls;

namespace Desktop.Common.Images.Dialogs
{
    /// <summary>
    /// Interaction logic for ImageExportDialog.xaml
    /// </summary>
    public partial class ImageExportDialog : UserControl
    {
        public ImageExportDialog()
        {
            InitializeComponent();
        }
    }
}
