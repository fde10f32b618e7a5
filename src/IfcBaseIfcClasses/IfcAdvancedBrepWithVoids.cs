/*
 * Adds a Voids aggregate of closed shells to an advanced brep. Its id is loaded from a DataRow
 * after the base class loads its own columns, and reads resolve it through ObjectStore.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcAdvancedBrepWithVoids : IfcAdvancedBrep
    {
        // Attributes

        private Aggregate<IfcClosedShell> aggVoids;

        public Aggregate<IfcClosedShell> Voids
        {
            get
            {
                EnsureLoaded();
                if (aggVoids == null)
                    return null;
                return (ObjectStore.Get<Aggregate<IfcClosedShell>>(aggVoids));
            }
            set
            {
                // The store is updated first and the cached field second. If both steps complete
                // with null, aggVoids is cleared and the getter returns null.
                ObjectStore.SetAggregateAttribute(this, "Voids", value);
                aggVoids = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            #region Attributes
            System.Nullable<long> refId;
            refId = default(System.Nullable<long>);
            if (cols.Contains("Voids"))
                refId = row.Field<System.Nullable<long>>("Voids");
            if (refId.HasValue)
            {
                this.aggVoids = ObjectStore.Get<Aggregate<IfcClosedShell>>(refId.Value, false);
            }
            #endregion
        }

    }
}
