namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using System.Data.SqlTypes;
    using System.Linq;

    using Ifc.Base;

    #region Explicit Implementation

    /// <summary>
    /// Defines IfcVirtualGridIntersection.
    /// </summary>
    public class IfcVirtualGridIntersection : 
        Instance, 
        IfcGridPlacementDirectionSelect, 
        ISelectClass, 
        IInstance
    {
        #region Fields / Attributes

        /// <summary>
        /// Cached aggregate handles set by LoadValues or by the setters. While null, the getters
        /// return null rather than an empty aggregate.
        /// </summary>
        private Aggregate<IfcGridAxis> aggIntersectingAxes = null;
        private Aggregate<IfcLengthMeasure> aggOffsetDistances = null;

        #endregion

        #region Properties / Inverses

        /// <summary>
        /// Set of grid axes (excluding IfcGridAxis.VirtualIndicator = TRUE) used to derive virtual axis positions (according to provided intersections).
        /// Note: It is assumed that a virtual grid axis location can be derived by an arbitrary number of intersections. In case of only a single intersection the other one are specified 
        /// as empty.
        /// </summary>
        public Aggregate<IfcGridAxis> IntersectingAxes {
            
            get
            {
                
                // Both aggregates come only from LoadValues, so the row is loaded before the null
                // check.
                EnsureLoaded();
                if (this.aggIntersectingAxes == null) 
                    return null;

                // The aggregate is re-resolved through the store on each read instead of returning
                // the cached handle.
                return ObjectStore.Get<Aggregate<IfcGridAxis>>(this.aggIntersectingAxes);
                
            }
            
            set
            {

                // The store is written first and the local handle is replaced afterwards. This
                // keeps the cached aggregate matching what was stored.
                ObjectStore.SetAggregateAttribute<IfcGridAxis>(this, "IntersectingAxes", value);
                this.aggIntersectingAxes = value;

            }
            
        }

        /// <summary>
        /// Set of offset distances (being part of the parent IfcOneDirectionRepeatFactor) indicating the positions of the virtual gridaxes corresponding to the provided intersecting axes.
        /// </summary>
        public Aggregate<IfcLengthMeasure> OffsetDistances {
            
            get
            {
                
                EnsureLoaded();
                if (this.aggOffsetDistances == null) 
                    return null;

                return ObjectStore.Get<Aggregate<IfcLengthMeasure>>(this.aggOffsetDistances);
                
            }
            
            set
            {

                // Offsets are stored as a separate aggregate, pairing with IntersectingAxes by
                // position as the summary describes.
                ObjectStore.SetAggregateAttribute<IfcLengthMeasure>(this, "OffsetDistances", value);
                this.aggOffsetDistances = value;

            }
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the attribute values of the instance, if not already loaded.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            // Each aggregate column is read independently, so one may be present while the other
            // stays null.
            DataColumnCollection columns = row.Table.Columns;

            if (columns.Contains("IntersectingAxes"))
            {
                long? value = row.Field<long?>("IntersectingAxes");
                // The column holds the aggregate's row id, and a null there leaves the axes unset.
                if (value.HasValue) this.aggIntersectingAxes = ObjectStore.Get<Aggregate<IfcGridAxis>>((long)value, false, null);
            }

            if (columns.Contains("OffsetDistances"))
            {
                long? value = row.Field<long?>("OffsetDistances");
                if (value.HasValue) this.aggOffsetDistances = ObjectStore.Get<Aggregate<IfcLengthMeasure>>((long)value, false, null);
            }
        }

        #endregion

    }

    #endregion
}
