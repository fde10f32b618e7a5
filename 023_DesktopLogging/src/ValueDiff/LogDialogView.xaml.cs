using Frontend.Controls.WPF.Interop;

namespace Desktop.Logging.ValueDiff
{
    /// <summary>
    /// Interaction logic for LogDialogView.xaml
    /// </summary>
    public class LogDialogView : GaltenixUserControl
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
