/*
 * Code-behind for the log list view: it creates a weak SelectionChanged event and forwards
 * selection, column editing and Excel export to the grid list control named ListView.
 */
using System.Collections;
using System.Collections.Generic;
using Frontend.Controls.WPF.GridListView;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;

namespace Desktop.Common.Logs.LogEntryList
{
    public partial class LogEntryListView : IView
    {
        public LogEntryListView()
        {
            InitializeComponent();
            SelectionChanged = new WeakEvent<IList>();
        }

        public WeakEvent<IList> SelectionChanged { get; set; }

        /// <summary>
        /// Replaces the whole selection: the current selection is cleared first, so an empty
        /// sequence leaves nothing selected.
        /// </summary>
        public void ChangeSelection(IEnumerable<object> items)
        {
            ListView.SelectedItems.Clear();
            foreach (object item in items)
            {
                ListView.SelectedItems.Add(item);
            }
        }

        public void EditColumns()
        {
            ListView.EditColumnsCommand.Execute(null);
        }

        public void ExportToExcel(string title)
        {
            // The title is passed through as the command parameter of the grid's export command.
            ListView.ExportToExcelCommand.Execute(title);
        }
    }
}
