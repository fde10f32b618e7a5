namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcFaceBound
    /// </summary>
    /// <remarks>
    ///  The face loop abstract class defines a path, either of a polyline or edge based nature, that is either clsoed or not,  but that is not self-intersecting.
    /// </remarks>
    public partial class IfcFaceBound : IfcTopologicalRepresentationItem
    {

        /// <summary>
        /// Stored as an Unknown id because IfcLoop is abstract and the concrete loop subtype is
        /// resolved on read.
        /// </summary>
        private Unknown refBound = null;

        /// <summary>
        /// Instance attribute getter/setter IfcFaceBound.Orientation : IfcBoolean. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: The direction indidcator of the boundary loops of the face. True, if the loop is oriented positively and any surface normal vector is equally oriented, otherwise (this is the false) the loop is in opposite direction.
        /// </summary>
        public IfcBoolean Orientation
        {
            // A null stored value passes through the bool? cast. Only bool or null can be read
            // without an exception.
            get
            {
                return (IfcBoolean)(Nullable<bool>)Attributes["Orientation"];
            }

            set
            {
                this.SetAttribute<Nullable<bool>>("Orientation", (Nullable<bool>)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcFaceBound.Bound : IfcLoop. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: The geometry of the face boundary loop, the loop is either a polyline or edge loop. Loops lay always within the same plane and do not self-intersect.
        /// </summary>
        public IfcLoop Bound
        {
            // Lazy resolution of the loop. Null means no Bound id was stored.
            get
            {
                EnsureLoaded();
                if (refBound == null) return null;
                else return ObjectStore.Get<IfcLoop>(refBound);
            }

            // Keeps only the id returned by the store, not the object passed in.
            set
            {
                long val = ObjectStore.SetInstanceAttribute<IfcLoop>(this, "Bound", value);
                refBound = new Unknown(val);
            }
        }

        /// <summary>
        /// Base columns are read first, then the Bound id is read if its column exists.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_refBound = null;
            if (cols.Contains("Bound") == true)
            {
                attr_refBound = row.Field<long?>("Bound");
            }

            // The type lookup and the reading of the loop row are both deferred until Bound is
            // read.
            if (attr_refBound != null) refBound = new Unknown((long)attr_refBound);
        }

        public IfcFaceBound()
            : base()
        {
        }
    }
}
