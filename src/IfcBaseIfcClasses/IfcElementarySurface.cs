/*
 * Abstract surface holding a single IfcAxis2Placement3D Position, loaded from an optional id
 * column of a DataRow and returned through ObjectStore on each read.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public abstract class IfcElementarySurface : IfcSurface {
        private IfcAxis2Placement3D refPosition;
        public IfcAxis2Placement3D Position { 
            get { 
                EnsureLoaded(); 
                if (refPosition == null) 
                	return null; 
                return ObjectStore.Get<IfcAxis2Placement3D>(refPosition);
             } 
            // ObjectStore records the new reference before the field changes, so a throwing store
            // call leaves the old reference in place.
            set { ObjectStore.SetInstanceAttribute<IfcAxis2Placement3D>(this, "Position", value);
                refPosition = value; }
        }

        protected override void LoadValues(DataRow row) {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? id;
            id = null;
            if (cols.Contains("Position"))
                id = row.Field<long?>("Position");
            if (id != null)
                this.refPosition = ObjectStore.Get<IfcAxis2Placement3D>((long)id, false);
        }
    }
}
