/*
 * Task time that adds a reference to a recurrence pattern. LoadValues runs the base class load
 * first, then resolves the Recurrence id column into a cached IfcRecurrencePattern. The getter
 * passes that cached pattern through ObjectStore again after EnsureLoaded. The setter writes to
 * the store before updating the cache.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcTaskTimeRecurring : IfcTaskTime
    {
        private IfcRecurrencePattern refRecurrence;
        public IfcRecurrencePattern Recurrence
        {
            get
            {
                this.EnsureLoaded();
                if (refRecurrence == null)
                    return null;
                else
                    return ObjectStore.Get<IfcRecurrencePattern>(refRecurrence);
            }
            set
            {
                ObjectStore.SetInstanceAttribute(this, "Recurrence", value);
                this.refRecurrence = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            var cols = row.Table.Columns;

            var id = (cols.Contains("Recurrence")) ? row.Field<Int64?>("Recurrence") : null;
            if (id != null)
                this.refRecurrence = ObjectStore.Get<IfcRecurrencePattern>((long)id);
        }
    }
}
