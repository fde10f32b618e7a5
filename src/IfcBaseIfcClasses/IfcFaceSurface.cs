namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcFaceSurface
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: The definition of a face, that lays within a parameterized surface and that may contain voids.
    /// </remarks>
    public partial class IfcFaceSurface : IfcFace, IfcSurfaceOrFaceSurface
    {

        /// <summary>
        /// Stored as an Unknown id because IfcSurface is abstract and the concrete surface type is
        /// resolved on read.
        /// </summary>
        private Unknown refFaceSurface = null;

        /// <summary>
        /// Instance attribute getter/setter IfcFaceSurface.SameSense : IfcBoolean. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: Indicates whether the orientation of the surface normal equals the face normal, in which case the attribute is true otherwise false.
        /// </summary>
        public IfcBoolean SameSense
        {
            // Null passes through. A stored value must be a bool, or the cast throws.
            get
            {
                return (IfcBoolean)(Nullable<bool>)Attributes["SameSense"];
            }

            set
            {
                this.SetAttribute<Nullable<bool>>("SameSense", (Nullable<bool>)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcFaceSurface.FaceSurface : IfcSurface. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: The geometric surface that is associated with the given face.
        /// </summary>
        public IfcSurface FaceSurface
        {
            // Lazy resolution. Null means no FaceSurface id was stored in the row.
            get
            {
                EnsureLoaded();
                if (refFaceSurface == null) return null;
                else return ObjectStore.Get<IfcSurface>(refFaceSurface);
            }

            // The id returned by the store is what gets cached, so gets always read from the
            // store.
            set
            {
                long val = ObjectStore.SetInstanceAttribute<IfcSurface>(this, "FaceSurface", value);
                refFaceSurface = new Unknown(val);
            }
        }

        /// <summary>
        /// IfcFace loads its bounds and texture maps first, then the surface id is read here.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_refFaceSurface = null;
            if (cols.Contains("FaceSurface") == true)
            {
                attr_refFaceSurface = row.Field<long?>("FaceSurface");
            }

            // Wrapping the id avoids touching the surface row during the load.
            if (attr_refFaceSurface != null) refFaceSurface = new Unknown((long)attr_refFaceSurface);
        }

        public IfcFaceSurface()
            : base()
        {
        }
    }
}
