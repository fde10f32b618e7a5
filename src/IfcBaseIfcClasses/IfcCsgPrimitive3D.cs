/*
 * Abstract base for constructive solid geometry primitives that places each one with a cached 3D
 * axis placement. LoadValues fills the placement from the Position id column, and the getter
 * resolves it through ObjectStore.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcCsgPrimitive3D : IfcGeometricRepresentationItem, IfcBooleanOperand, ISelectClass, IInstance, IfcCsgSelect
    {
        #region Fields
        private IfcAxis2Placement3D refPosition;
        #endregion

        #region Properties
        
        public IfcAxis2Placement3D Position
        {
            get
            {
                EnsureLoaded();
                return refPosition == null ? null : ObjectStore.Get<IfcAxis2Placement3D>(refPosition);
            }
            set
            {
                // The store is written before the field, so a failing SetInstanceAttribute leaves
                // the cached Position unchanged. Assigning null caches null, and the getter then
                // returns null.
                ObjectStore.SetInstanceAttribute(this, "Position", value);
                refPosition = value;
            }
        }
        #endregion

        #region Methods
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? value;
            value = null;
            if (columns.Contains("Position"))
            { value = row.Field<long?>("Position"); } 
            if (value.HasValue) refPosition = ObjectStore.Get<IfcAxis2Placement3D>(value.Value, false, (DataRow)null);
        }
        #endregion
    }
}
