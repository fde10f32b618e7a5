namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcFace
    /// </summary>
    /// <remarks>
    ///  A face is a two-dimension shape. It bounded by edges and  is used 
    ///  for the definition at faceted boundary representation (Brep) models.
    ///  Definition from ISO/IEC 10303-42:1994: An oriented face is a restriction of a face.  
    ///  It is bounded by an ordered list of edge loops.  
    ///  It represent part or all of the surface of the topological solid. 
    ///  The bound of an oriented face represent part or all  of the boundary of its underlying face.
    ///  Its orientation indicates whether the direction of its bounds  is consistent with the underlying orientation of the bounds.
    ///   An oriented face may be oriented forward or reversed with respect to its underlying face. 
    /// </remarks>
    public partial class IfcFace : IfcTopologicalRepresentationItem
    {

        /// <summary>
        /// The bounds aggregate is handled as a settable attribute.
        /// </summary>
        private Aggregate<IfcFaceBound> aggBounds = null;

        /// <summary>
        /// An inverse aggregate that has no setter and is filled only by LoadValues.
        /// </summary>
        private Aggregate<IfcTextureMap> invAggHasTextureMaps = null;

        /// <summary>
        /// Instance attribute getter/setter IfcFace.Bounds : Aggregate of IfcFaceBound. This instance attribute is mandatory (1..unlimited) set.
        /// 
        /// IAI Description: Boundaray loops or face contours of the face.
        /// </summary>
        public Aggregate<IfcFaceBound> Bounds
        {
            // EnsureLoaded comes first. A null result means the Bounds column was missing or null.
            get
            {
                EnsureLoaded();
                if (aggBounds == null) return null;
                else return ObjectStore.Get<Aggregate<IfcFaceBound>>(aggBounds);
            }
            // The store write happens before the cache update, so the cache only changes once the
            // store has accepted the value.
            set
            {
                ObjectStore.SetAggregateAttribute<IfcFaceBound>(this, "Bounds", value);
                aggBounds = value;
            }
        }

        /// <summary>
        /// reverse instance attribute getter IfcFace.HasTextureMaps of type IfcTextureMap.TextureMaps.
        /// 
        /// IAI Description: Set of texture maps that are applied to the face.
        /// </summary>
        public Aggregate<IfcTextureMap> HasTextureMaps
        {
            // Returns null rather than an empty aggregate when no texture maps were recorded.
            get
            {
                EnsureLoaded();
                if (invAggHasTextureMaps == null) return null;
                else return ObjectStore.Get<Aggregate<IfcTextureMap>>(invAggHasTextureMaps);
            }
        }

        /// <summary>
        /// Base columns are read first, then both aggregate ids are read, each guarded by a check
        /// that its column exists.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_aggBounds = null;
            if (cols.Contains("Bounds") == true)
            {
                attr_aggBounds = row.Field<long?>("Bounds");
            }

            // The aggregate id is resolved to a handle only. The bound rows are read when Bounds
            // is accessed.
            if (attr_aggBounds != null) aggBounds = ObjectStore.Get<Aggregate<IfcFaceBound>>((long)attr_aggBounds, false, null);

            long? attr_invAggHasTextureMaps = null;
            if (cols.Contains("HasTextureMaps") == true)
            {
                attr_invAggHasTextureMaps = row.Field<long?>("HasTextureMaps");
            }

            // Handled the same way as Bounds, but for the inverse texture-map link.
            if (attr_invAggHasTextureMaps != null) invAggHasTextureMaps = ObjectStore.Get<Aggregate<IfcTextureMap>>((long)attr_invAggHasTextureMaps, false, null);
        }

        public IfcFace()
            : base()
        {
        }
    }
}
