/*
 * Abstract base for representation items that exposes two read-only collections, both fetched from
 * ObjectStore while a data row is loaded. Each getter calls EnsureLoaded and returns null when its
 * field was never filled. Otherwise it passes the cached aggregate through ObjectStore.Get.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcRepresentationItem : Instance, IfcLayeredItem
    {
        /// <summary>
        /// Set only by LoadValues from the LayerAssignment column; there is no setter.
        /// </summary>
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcPresentationLayerAssignment> invAggLayerAssignment;
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcStyledItem> invAggStyledByItem;

        /// <summary>
        /// Inverse relationship indirectly provided by IfcLayeredItem
        /// </summary>
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcPresentationLayerAssignment> LayerAssignment
        {
            get
            {
                EnsureLoaded();
                if (invAggLayerAssignment == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcPresentationLayerAssignment>>(invAggLayerAssignment);
            }
        }
        /// <summary>
        /// Inverse relationships to IfcStyledItem that point to this item as its Item attribute.
        /// </summary>
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcStyledItem> StyledByItem
        {
            get
            {
                EnsureLoaded();
                if (invAggStyledByItem == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcStyledItem>>(invAggStyledByItem);
            }
        }

        #region Load functions

        protected override void LoadValues(global::System.Data.DataRow row)
        {
            // The two columns are read independently, so one may be absent or DBNull while the
            // other is filled. For example, a StyledByItem value of 5 makes
            // ObjectStore.Get<Aggregate<IfcStyledItem>>(5) run during loading.
            System.Data.DataColumnCollection columns = row.Table.Columns;
            if (columns.Contains("LayerAssignment"))
            {
                long? value = row.Field<long?>("LayerAssignment");
                if (value.HasValue)
                    invAggLayerAssignment = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcPresentationLayerAssignment>>(value.Value);
            }
            if (columns.Contains("StyledByItem"))
            {
                long? value = row.Field<long?>("StyledByItem");
                if (value.HasValue)
                    invAggStyledByItem = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcStyledItem>>(value.Value);
            }
        }

        #endregion
    }
}
