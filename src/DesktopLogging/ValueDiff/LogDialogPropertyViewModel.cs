/*
 * Pairs a label and a value with a newly created property row whose DataContext is this object, so
 * the row can bind Label and Value. ILogRecord supplies the old and new strings that the dialog
 * compares.
 */
using System.Windows.Controls;
using Torvoza.Galtenix.View.LogDialog;

namespace Torvoza.Galtenix.ViewModel.LogDialog
{
    public class LogDialogPropertyViewModel : ILogRow
    {
        public LogDialogPropertyViewModel(string label, string value)
        {
            View = new LogDialogPropertyRow();
            Label = label;
            Value = value;
            View.DataContext = this;
        }

        public UserControl View { get; private set; }
        public string Label { get; private set; }
        public string Value { get; private set; }
    }

    public interface ILogRecord
    {
        string OldValue { get; }
        string NewValue { get; }
    }
}
