/*
 * Code-behind for a row control that shows a diff as a sequence of styled runs inside its value
 * text element.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Torvoza.Galtenix.View.LogDialog
{
    /// <summary>
    /// Interaction logic for LogDialogDiffRow.xaml
    /// </summary>
    public partial class LogDialogDiffRow : UserControl
    {
        public LogDialogDiffRow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears existing inlines first so a repeated call replaces the content instead of
        /// appending. Runs appear in enumeration order.
        /// </summary>
        internal void SetRuns(IEnumerable<Run> runs)
        {
            value.Inlines.Clear();
            foreach (var run in runs)
                value.Inlines.Add(run);
        }
    }
}
