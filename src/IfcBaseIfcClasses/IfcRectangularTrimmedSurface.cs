/*
 * Describes a surface trimmed to a parameter rectangle. The four bounds and the two sense flags
 * live in the inherited attribute map as nullable doubles and booleans. BasisSurface is held
 * separately as an Unknown wrapping a numeric id. LoadValues sets that id from a row after the
 * base class has loaded, and both the getter and the setter route through ObjectStore.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcRectangularTrimmedSurface : IfcBoundedSurface
    {
        /// <summary>
        /// Holds the basis surface as an Unknown built from a long id rather than as the surface
        /// object. The getter resolves it with ObjectStore.Get on each read.
        /// </summary>
        private Unknown refBasisSurface;

        public IfcParameterValue U1 {
            get
            {
                return (IfcParameterValue)(double?)Attributes["U1"];
            }
            set
            {
                this.SetAttribute<double?>("U1", (double?)value);
            }
        }
        public IfcParameterValue V1 {
            get
            {
                return (IfcParameterValue)(double?)Attributes["V1"];
            }
            set
            {
                this.SetAttribute<double?>("V1", (double?)value);
            }
        }
        public IfcParameterValue U2 {
            get
            {
                return (IfcParameterValue)(double?)Attributes["U2"];
            }
            set
            {
                this.SetAttribute<double?>("U2", (double?)value);
            }
        }
        public IfcParameterValue V2 {
            get
            {
                return (IfcParameterValue)(double?)Attributes["V2"];
            }
            set
            {
                this.SetAttribute<double?>("V2", (double?)value);
            }
        }
        /// <summary>
        /// Usense and Vsense unbox to bool?, so the stored value must be a boxed bool or null.
        /// </summary>
        public IfcBoolean Usense {
            get
            {
                return (IfcBoolean)(bool?)Attributes["Usense"];
            }
            set
            {
                this.SetAttribute<bool?>("Usense", (bool?)value);
            }
        }
        public IfcBoolean Vsense {
            get
            {
                return (IfcBoolean)(bool?)Attributes["Vsense"];
            }
            set
            {
                this.SetAttribute<bool?>("Vsense", (bool?)value);
            }
        }

        public IfcSurface BasisSurface
        {
            get
            {
              EnsureLoaded();
              if(this.refBasisSurface == null) return null;
              return ObjectStore.Get<IfcSurface>(this.refBasisSurface);
            }
            set
            {
              // The long returned by SetInstanceAttribute is wrapped in a new Unknown. After any
              // set, including null, the field is non-null, so later reads always reach
              // ObjectStore.Get.
              long reference = ObjectStore.SetInstanceAttribute<IfcSurface>(this, "BasisSurface", value);
              this.refBasisSurface = new Unknown(reference);
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection attrs = (DataColumnCollection)row.Table.Columns;
            long? BasisSurface = null;
            if (attrs.Contains("BasisSurface")) BasisSurface = row.Field<long?>("BasisSurface");
            // The row id is wrapped directly and not looked up in ObjectStore here. For example,
            // BasisSurface 17 becomes new Unknown(17).
            if (BasisSurface.HasValue) this.refBasisSurface = new Unknown((long)BasisSurface);
         }
    }
}
