/*
 * Abstract link between a source and a target coordinate reference system, both kept as cached
 * references. LoadValues wraps each id column of the row in an Unknown, and the getters resolve
 * these through ObjectStore. SourceCRS, typed as a select, goes through the untyped Get and casts;
 * TargetCRS goes through the generic Get.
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
    public abstract class IfcCoordinateOperation : Instance
    {
        #region Fields
        private IInstance refSourceCRS;
        private Unknown refTargetCRS;
        #endregion

        #region Properties
        
        public IfcCoordinateReferenceSystemSelect SourceCRS
        {
            get
            {
                EnsureLoaded();
                return refSourceCRS == null ? (IfcCoordinateReferenceSystemSelect)null : (IfcCoordinateReferenceSystemSelect)(object)ObjectStore.Get(refSourceCRS); 
            }
            set
            {
                ObjectStore.SetInstanceAttribute(this, "SourceCRS", (Instance)(object)value);
                refSourceCRS = value; 
            }
        }
        public IfcCoordinateReferenceSystem TargetCRS
        {
            get
            {
                EnsureLoaded();
                return refTargetCRS == null ? null : ObjectStore.Get<IfcCoordinateReferenceSystem>(refTargetCRS);
            }
            set
            {
                // The generic SetInstanceAttribute returns a long, which is wrapped in an Unknown
                // for the cache. SourceCRS, by contrast, caches the assigned object itself.
                long val = ObjectStore.SetInstanceAttribute<IfcCoordinateReferenceSystem>(this, "TargetCRS", value);
                refTargetCRS = new Unknown(val); 
            }
        }
        #endregion

        #region Methods
        protected override void LoadValues(DataRow row)
        {
            // This override reads only the SourceCRS and TargetCRS columns. An absent column or a
            // null cell leaves the matching field untouched.
            DataColumnCollection columns = row.Table.Columns;
            long? value;
            value = null;
            if (columns.Contains("SourceCRS"))
            { value = row.Field<long?>("SourceCRS"); } 
            if (value.HasValue) refSourceCRS = new Unknown(value.Value);
            value = null;
            if (columns.Contains("TargetCRS"))
            { value = row.Field<long?>("TargetCRS"); } 
            if (value.HasValue) refTargetCRS = new Unknown(value.Value);
        }
        #endregion
    }
}
