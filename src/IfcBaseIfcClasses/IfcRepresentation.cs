/*
 * Abstract base for representations that keeps two label strings in the attribute collection and
 * five references in private fields. The context reference is stored as an Unknown key and
 * resolved on each read. The four collections are fetched from ObjectStore during LoadValues and
 * passed through ObjectStore.Get again when read. Only Items and the two labels can be assigned;
 * the other three collections come only from loaded rows. Every getter that reads a field calls
 * EnsureLoaded first.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcRepresentation : Instance, IfcLayeredItem
    {
        /// <summary>
        /// Holds the store key for the context, not the context object. A null value means none has
        /// been loaded or set.
        /// </summary>
        private Unknown refContextOfItems;
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentationItem> aggItems;
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentationMap> invAggRepresentationMap;
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcPresentationLayerAssignment> invAggLayerAssignments;
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcProductRepresentation> invAggOfProductRepresentation;

        /// <summary>
        /// An identifier for this representation
        /// </summary>
        public IfcLabel RepresentationIdentifier
        {
            // The attribute is cast to string, so it must hold a string or null for the cast to
            // succeed. The setter stores the label back as a plain string.
            get { return (IfcLabel)(string)Attributes["RepresentationIdentifier"]; }
            set { SetAttribute<string>("RepresentationIdentifier", value); }
        }
        /// <summary>
        /// The type of this representation
        /// </summary>
        public IfcLabel RepresentationType
        {
            get { return (IfcLabel)(string)Attributes["RepresentationType"]; }
            set { SetAttribute<string>("RepresentationType", value); }
        }
        /// <summary>
        /// The context used by this representation
        /// </summary>
        public Ifc.Base.IfcClasses.IfcRepresentationContext ContextOfItems
        {
            get
            {
                EnsureLoaded();
                if (refContextOfItems == null)
                {
                    return null;
                }
                return ObjectStore.Get<Ifc.Base.IfcClasses.IfcRepresentationContext>(refContextOfItems);
            }
            set
            {
                // The key returned by the store is wrapped in Unknown, so later reads resolve the
                // context again rather than reusing the assigned object.
                long key = ObjectStore.SetInstanceAttribute<Ifc.Base.IfcClasses.IfcRepresentationContext>(this, "ContextOfItems", value);
                refContextOfItems = new Unknown(key);
            }
        }
        /// <summary>
        /// The collection of representation items that comprises this representation
        /// </summary>
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentationItem> Items
        {
            get
            {
                EnsureLoaded();
                if (aggItems == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentationItem>>(aggItems);
            }
            set
            {
                // After the store write, the same aggregate object is cached in the field, and the
                // getter later passes it to ObjectStore.Get.
                ObjectStore.SetAggregateAttribute<Ifc.Base.IfcClasses.IfcRepresentationItem>(this, "Items", value);
                this.aggItems = value;
            }
        }
        /// <summary>
        /// Collection of MappedItems in the context of this representation
        /// </summary>
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentationMap> RepresentationMap
        {
            get
            {
                EnsureLoaded();
                    // This collection has no setter, so it changes only through LoadValues.
                    if (invAggRepresentationMap == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentationMap>>(invAggRepresentationMap);
            }
        }
        /// <summary>
        /// Inverse relationships to IfcPresentationLayerAssignment
        /// </summary>
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcPresentationLayerAssignment> LayerAssignments
        {
            get
            {
                EnsureLoaded();
                    if (invAggLayerAssignments == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcPresentationLayerAssignment>>(invAggLayerAssignments);
            }
        }
        /// <summary>
        /// Inverse relationship to IfcProductRepresentation
        /// </summary>
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcProductRepresentation> OfProductRepresentation
        {
            get
            {
                EnsureLoaded();
                if (invAggOfProductRepresentation == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcProductRepresentation>>(invAggOfProductRepresentation);
            }
        }

        #region Load functions

        protected override void LoadValues(DataRow row)
        {
            // Each column is optional: a missing column or DBNull leaves its field unchanged.
            // Reference columns become Unknown keys, while collection columns are looked up in the
            // store immediately. For example, an Items value of 7 makes
            // ObjectStore.Get<Aggregate<IfcRepresentationItem>>(7) run here rather than on the
            // first read of Items.
            DataColumnCollection columns = row.Table.Columns;
            if (columns.Contains("ContextOfItems"))
            {
                long? value = row.Field<long?>("ContextOfItems");
                if (value.HasValue)
                    refContextOfItems = new Unknown(value.Value);
            }
            if (columns.Contains("Items"))
            {
                long? value = row.Field<long?>("Items");
                if (value.HasValue)
                    aggItems = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentationItem>>(value.Value);
            }
            if (columns.Contains("RepresentationMap"))
            {
                long? value = row.Field<long?>("RepresentationMap");
                if (value.HasValue)
                    invAggRepresentationMap = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentationMap>>(value.Value);
            }
            if (columns.Contains("LayerAssignments"))
            {
                long? value = row.Field<long?>("LayerAssignments");
                if (value.HasValue)
                    invAggLayerAssignments = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcPresentationLayerAssignment>>(value.Value);
            }
            if (columns.Contains("OfProductRepresentation"))
            {
                long? value = row.Field<long?>("OfProductRepresentation");
                if (value.HasValue)
                    invAggOfProductRepresentation = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcProductRepresentation>>(value.Value);
            }
        }

        #endregion
    }
}
