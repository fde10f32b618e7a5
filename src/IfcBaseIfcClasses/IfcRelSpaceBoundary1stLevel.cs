/*
 * Extends the space boundary with a link to a parent boundary and a read-only collection of inner
 * boundaries of the same class. The parent is kept as an Unknown key and resolved on read. The
 * collection is fetched from ObjectStore during LoadValues and passed back through ObjectStore.Get
 * on each read.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcRelSpaceBoundary1stLevel : IfcRelSpaceBoundary
    {
        private Unknown refParentBoundary;
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelSpaceBoundary1stLevel> invAggInnerBoundaries;

        public Ifc.Base.IfcClasses.IfcRelSpaceBoundary1stLevel ParentBoundary
        {
            get
            {
                EnsureLoaded();
                if (refParentBoundary == null)
                {
                    return null;
                }
                return ObjectStore.Get<Ifc.Base.IfcClasses.IfcRelSpaceBoundary1stLevel>(refParentBoundary);
            }
            set
            {
                // Only the returned key is kept, so the getter resolves the parent anew each time.
                long key = ObjectStore.SetInstanceAttribute<Ifc.Base.IfcClasses.IfcRelSpaceBoundary1stLevel>(this, "ParentBoundary", value);
                refParentBoundary = new Unknown(key);
            }
        }
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelSpaceBoundary1stLevel> InnerBoundaries
        {
            get
            {
                EnsureLoaded();
                if (invAggInnerBoundaries == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelSpaceBoundary1stLevel>>(invAggInnerBoundaries);
            }
        }

        #region Load functions

        protected override void LoadValues(DataRow row)
        {
            // Runs the base loader first so the three inherited references are filled before the
            // two columns of this level. A missing or DBNull column leaves the matching field as
            // it was.
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            if (columns.Contains("ParentBoundary"))
            {
                long? value = row.Field<long?>("ParentBoundary");
                if (value.HasValue)
                    refParentBoundary = new Unknown(value.Value);
            }
            if (columns.Contains("InnerBoundaries"))
            {
                long? value = row.Field<long?>("InnerBoundaries");
                if (value.HasValue)
                    invAggInnerBoundaries = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelSpaceBoundary1stLevel>>(value.Value);
            }
        }

        #endregion
    }
}
