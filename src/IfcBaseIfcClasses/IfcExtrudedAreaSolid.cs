namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcExtrudedAreaSolid
    /// </summary>
    /// <remarks>
    ///  An extruded area solid is an IfcSweptAreaSolid that is created by sweeping a two-dimensional surface along a straight line,  to a certain depth.
    /// </remarks>
    public partial class IfcExtrudedAreaSolid : IfcSweptAreaSolid
    {

        /// <summary>
        /// Holds a typed handle instead of an Unknown id, because the declared type IfcDirection is
        /// used directly.
        /// </summary>
        private IfcDirection refExtrudedDirection = null;

        /// <summary>
        /// Instance attribute getter/setter IfcExtrudedAreaSolid.Depth : IfcPositiveLengthMeasure. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: IfcExtrudedAreaSolid.Depth (depth of the solid model) is a property of extrusion, the extent of the extrusion. It is measured by a positive length measure.
        /// </summary>
        public IfcPositiveLengthMeasure Depth
        {
            // A null stored value gives a null Nullable<double> before the conversion. Whether
            // that conversion accepts null depends on IfcPositiveLengthMeasure.
            get
            {
                return (IfcPositiveLengthMeasure)(Nullable<double>)Attributes["Depth"];
            }

            set
            {
                this.SetAttribute<Nullable<double>>("Depth", (Nullable<double>)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcExtrudedAreaSolid.ExtrudedDirection : IfcDirection. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: ExtrudedDirection specifies the direction that defines the line along which the profile is swept.
        /// </summary>
        public IfcDirection ExtrudedDirection
        {
            // The direction is loaded lazily. A null result means no ExtrudedDirection id was
            // stored.
            get
            {
                EnsureLoaded();
                if (refExtrudedDirection == null) return null;
                else return ObjectStore.Get<IfcDirection>(refExtrudedDirection);
            }

            // The passed object is cached as is, unlike the id-based setters, so a null value
            // makes the getter return null.
            set
            {
                ObjectStore.SetInstanceAttribute<IfcDirection>(this, "ExtrudedDirection", value);
                refExtrudedDirection = value;
            }
        }

        /// <summary>
        /// Base swept-area columns are read before the direction reference.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_refExtrudedDirection = null;
            if (cols.Contains("ExtrudedDirection") == true)
            {
                attr_refExtrudedDirection = row.Field<long?>("ExtrudedDirection");
            }

            // The id is turned into an IfcDirection handle now, and the direction row is read on
            // access.
            if (attr_refExtrudedDirection != null) refExtrudedDirection = ObjectStore.Get<IfcDirection>((long)attr_refExtrudedDirection, false, null);
        }

        public IfcExtrudedAreaSolid()
            : base()
        {
        }
    }
}
