using System.Windows;

namespace Desktop.Common.Dialogs
{
    /// <summary>Tells that an error report could not be sent and shows its text, to be copied.</summary>
    public partial class BugReportFailedDialog : Window
    {
        public BugReportFailedDialog(string description)
        {
            InitializeComponent();
            DescriptionBox.Text = description;
        }
    }
}
