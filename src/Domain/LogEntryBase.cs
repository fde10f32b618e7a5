using System;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// One row of an item's change history: when, what field, old and new value, who, with which
    /// note, change list and source.
    /// </summary>
    public abstract class LogEntryBase : DbParametricItem
    {
        public int Id { get; set; }

        public DateTime Time { get; set; }

        public string Field { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }

        public GaltenixUser User { get; set; }

        public string Note { get; set; }

        public ChangeList ChangeList { get; set; }

        public string ChangeSource { get; set; }
    }
}
