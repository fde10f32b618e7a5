/*
 * Table entity with a name and two lazily loaded aggregates, one of rows and one of columns. Name
 * reads and writes a string attribute directly. Rows and Columns each keep a cached aggregate that
 * LoadValues fills from an id column of a DataRow, and each getter resolves it through ObjectStore
 * after EnsureLoaded.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcTable : Instance, IfcMetricValueSelect, ISelectClass, IfcObjectReferenceSelect
    {
        public IfcLabel Name
        {
            get { return (IfcLabel)(string)Attributes["Name"]; }
            set { this.SetAttribute<string>("Name", (string)value); }
        }

        /// <summary>
        /// Cached rows aggregate. It is null when no Rows id was loaded and none was set, and the
        /// getter then returns null.
        /// </summary>
        private Aggregate<IfcTableRow> aggRows;
        public Aggregate<IfcTableRow> Rows
        {
            get
            {
                this.EnsureLoaded();
                if (aggRows == null)
                    return null;
                else
                    return ObjectStore.Get<Aggregate<IfcTableRow>>(aggRows);
            }
            set
            {
                // The store is written before the cache, so if SetAggregateAttribute throws, the
                // cached field keeps its previous value.
                ObjectStore.SetAggregateAttribute(this, "Rows", value);
                this.aggRows = value;
            }
        }

        private Aggregate<IfcTableColumn> aggColumns;
        public Aggregate<IfcTableColumn> Columns
        {
            get
            {
                this.EnsureLoaded();
                if (aggColumns == null)
                    return null;
                else
                    return ObjectStore.Get<Aggregate<IfcTableColumn>>(aggColumns);
            }
            set
            {
                ObjectStore.SetAggregateAttribute(this, "Columns", value);
                this.aggColumns = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            var cols = row.Table.Columns;

            var id = (cols.Contains("Rows")) ? row.Field<Int64?>("Rows") : null;
            if (id != null)
                this.aggRows = ObjectStore.Get<Aggregate<IfcTableRow>>((long)id);

            id = (cols.Contains("Columns")) ? row.Field<Int64?>("Columns") : null;
            if (id != null)
                this.aggColumns = ObjectStore.Get<Aggregate<IfcTableColumn>>((long)id);
        }
    }
}
