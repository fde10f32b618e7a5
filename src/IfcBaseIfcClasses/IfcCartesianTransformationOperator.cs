/*
 * Base of the Cartesian transformation operators. It holds a single scale factor as a nullable
 * double attribute, plus two axis directions and a local origin as cached references. LoadValues
 * resolves each reference from its own id column after base loading, and every reference getter
 * calls EnsureLoaded before it reads its field; each setter updates ObjectStore first, then the
 * field.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
    public abstract class IfcCartesianTransformationOperator : IfcGeometricRepresentationItem
    {
        #region Fields"
        /// <summary>
        /// These three fields stay null when their columns are missing or hold null, and the
        /// matching getters then return null.
        /// </summary>
        private IfcDirection refAxis1;
        private IfcDirection refAxis2;
        private IfcCartesianPoint refLocalOrigin;
        #endregion

        public IfcReal Scale
        {
            // Scale is a plain attribute rather than a reference, so its getter makes no
            // EnsureLoaded call; the stored object must unbox as a double or be null.
            get { return (IfcReal)(double?)Attributes["Scale"]; }
            set { this.SetAttribute("Scale", (double?)value); }
        }

        public IfcDirection Axis1
        {
            get
            {
                EnsureLoaded();
                return refAxis1 == null ? null : ObjectStore.Get<IfcDirection>(refAxis1);
            }
            set { ObjectStore.SetInstanceAttribute(this, "Axis1", value); refAxis1 = value; }
        }

        public IfcDirection Axis2
        {
            get
            {
                EnsureLoaded();
                return refAxis2 == null ? null : ObjectStore.Get<IfcDirection>(refAxis2);
            }
            set { ObjectStore.SetInstanceAttribute(this, "Axis2", value); refAxis2 = value; }
        }

        public IfcCartesianPoint LocalOrigin
        {
            get
            {
                EnsureLoaded();
                return refLocalOrigin == null ? null : ObjectStore.Get<IfcCartesianPoint>(refLocalOrigin);
            }
            set { ObjectStore.SetInstanceAttribute(this, "LocalOrigin", value); refLocalOrigin = value; }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection dataColumns = row.Table.Columns;
            long? refAxis1Id = null;
            // Each reference is read on its own, so a missing Axis2 column does not stop Axis1 or
            // LocalOrigin from loading.
            if (dataColumns.Contains("Axis1"))
                refAxis1Id = (long?)row.Field<long?>("Axis1");
            if (refAxis1Id.HasValue)
                refAxis1 = ObjectStore.Get<IfcDirection>(refAxis1Id.Value);
            long? refAxis2Id = null;
            if (dataColumns.Contains("Axis2"))
                refAxis2Id = (long?)row.Field<long?>("Axis2");
            if (refAxis2Id.HasValue)
                refAxis2 = ObjectStore.Get<IfcDirection>(refAxis2Id.Value);
            long? refLocalOriginId = null;
            if (dataColumns.Contains("LocalOrigin"))
                refLocalOriginId = (long?)row.Field<long?>("LocalOrigin");
            if (refLocalOriginId.HasValue)
                refLocalOrigin = ObjectStore.Get<IfcCartesianPoint>(refLocalOriginId.Value);
        }
        #endregion
    }
}
