/*
 * Wraps one ILogEntry as a read-only row for the log list, passing its values through and adding
 * ActionAndField, a single text built from the action and the field.
 */
using System;
using System.Linq;
using Domain.Services.Logs;

namespace Desktop.Common.Logs.LogEntryList
{
    public class LogEntryListEntryViewModel
    {
        private readonly ILogEntry logEntry;

        public LogEntryListEntryViewModel(ILogEntry logEntry)
        {
            this.logEntry = logEntry;
        }

        public DateTime Time => logEntry.Time;
        /// <summary>
        /// Null or empty parts are dropped before joining, so Action "Edit" with an empty Field
        /// gives "Edit", both set gives "Edit - Price", and both empty gives an empty string.
        /// </summary>
        public string ActionAndField => string.Join(" - ", new[] { Action, Field }.Where(s => !string.IsNullOrEmpty(s)));
        public string Action => logEntry.Action;
        public string Field => logEntry.Field;
        public string OldValue => logEntry.OldValue;
        public string NewValue => logEntry.NewValue;
        public string UserInfo => logEntry.UserInfo;
        public string ChangeNote => logEntry.ChangeNote;
        public string ChangeList => logEntry.ChangeList;
        public string ChangeSource => logEntry.ChangeSource;
    }
}
