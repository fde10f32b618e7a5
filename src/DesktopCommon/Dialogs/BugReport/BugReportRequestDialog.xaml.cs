using System.Windows;

namespace Desktop.Common.Dialogs
{
    /// <summary>
    /// Asks the user whether an error may be reported and for a comment on what they were doing;
    /// ShowDialog gives true when the report may be sent.
    /// </summary>
    public partial class BugReportRequestDialog : Window
    {
        public BugReportRequestDialog(bool allowContinuation)
        {
            InitializeComponent();
            ClosingNotice.Visibility = allowContinuation ? Visibility.Collapsed : Visibility.Visible;
        }

        public string GetComment() => CommentBox.Text;

        private void OnSend(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
