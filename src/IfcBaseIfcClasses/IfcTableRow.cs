/*
 * Table row with a nullable heading flag and an aggregate of untyped cells. IsHeading unboxes the
 * stored attribute to bool?, so only a boxed bool or null reads without an InvalidCastException.
 * RowCells is filled from the RowCells id column in LoadValues and resolved through ObjectStore on
 * read.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcTableRow : Instance
    {
        public IfcBoolean IsHeading
        {
            get { return (IfcBoolean)(bool?)Attributes["IsHeading"]; }
            set { this.SetAttribute<bool?>("IsHeading", (bool?)value); }
        }

        private Aggregate<Object> aggRowCells;
        public Aggregate<Object> RowCells
        {
            get
            {
                this.EnsureLoaded();
                if (aggRowCells == null)
                    return null;
                else
                    return ObjectStore.Get<Aggregate<Object>>(aggRowCells);
            }
            set
            {
                ObjectStore.SetAggregateAttribute(this, "RowCells", value);
                this.aggRowCells = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            var cols = row.Table.Columns;

            var id = (cols.Contains("RowCells")) ? row.Field<Int64?>("RowCells") : null;
            if (id != null)
                this.aggRowCells = ObjectStore.Get<Aggregate<Object>>((long)id);
        }
    }
}
