/*
 * Extends the operator base with a third axis direction, held as a cached reference. LoadValues
 * resolves it from the Axis3 id column after the base class has loaded its own references, and the
 * getter calls EnsureLoaded before it reads the field.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
    public class IfcCartesianTransformationOperator3D : IfcCartesianTransformationOperator
    {
        #region Fields"
        private IfcDirection refAxis3;
        #endregion

        public IfcDirection Axis3
        {
            get
            {
                EnsureLoaded();
                // Returns null when no Axis3 id was loaded and none was set; otherwise it resolves
                // the cached direction through ObjectStore.
                return refAxis3 == null ? null : ObjectStore.Get<IfcDirection>(refAxis3);
            }
            set { ObjectStore.SetInstanceAttribute(this, "Axis3", value); refAxis3 = value; }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection dataColumns = row.Table.Columns;
            long? refAxis3Id = null;
            // A missing Axis3 column or a null id leaves the field unchanged.
            if (dataColumns.Contains("Axis3"))
                refAxis3Id = (long?)row.Field<long?>("Axis3");
            if (refAxis3Id.HasValue)
                refAxis3 = ObjectStore.Get<IfcDirection>(refAxis3Id.Value);
        }
        #endregion
     }
     
}
