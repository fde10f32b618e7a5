using Frontend.Controls.WPF.Interop;

namespace Torvoza.Galtenix.View.LogDialog
{
    /// <summary>
    /// Interaction logic for LogDialogView.xaml
    /// </summary>
    public partial class LogDialogView : GaltenixUserControl
    {
        /// <summary>
        /// Code-behind for the log dialog's XAML layout.
        /// </summary>
        public LogDialogView()
        {
            InitializeComponent();
        }
    }
}
