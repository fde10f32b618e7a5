/*
 * Describes a mapped representation with two references and two read-only collections. The mapping
 * origin is held as IInstance so it can carry either a loaded Unknown key or the assigned
 * placement. It is resolved with the non-generic ObjectStore.Get plus a cast. The mapped
 * representation is held only as an Unknown key. The collections are fetched from ObjectStore
 * during LoadValues, and every getter calls EnsureLoaded before reading its field.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcRepresentationMap : Instance, IfcProductRepresentationSelect
    {
        private IInstance refMappingOrigin;
        private Unknown refMappedRepresentation;
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcShapeAspect> invAggHasShapeAspects;
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcMappedItem> invAggMapUsage;

        /// <summary>
        /// The placement of the map origin
        /// </summary>
        public Ifc.Base.IfcClasses.IfcAxis2Placement MappingOrigin
        {
            get
            {
                EnsureLoaded();
                if (refMappingOrigin == null)
                {
                    return null;
                }
                // The result of the untyped lookup is cast to IfcAxis2Placement, so an object of
                // another type behind the key makes this getter throw.
                return (Ifc.Base.IfcClasses.IfcAxis2Placement)ObjectStore.Get(refMappingOrigin);
            }
            set
            {
                // Non-null values must derive from Instance for the cast to succeed. The field
                // then keeps the assigned placement itself rather than a key.
                ObjectStore.SetInstanceAttribute(this, "MappingOrigin", (Instance)value);
                this.refMappingOrigin = value;
            }
        }
        /// <summary>
        /// The source representation to be mapped into a new target coordinate system
        /// </summary>
        public Ifc.Base.IfcClasses.IfcRepresentation MappedRepresentation
        {
            get
            {
                EnsureLoaded();
                if (refMappedRepresentation == null)
                {
                    return null;
                }
                return ObjectStore.Get<Ifc.Base.IfcClasses.IfcRepresentation>(refMappedRepresentation);
            }
            set
            {
                // Only the key from the store is kept, so the representation object is looked up
                // again on each read.
                long key = ObjectStore.SetInstanceAttribute<Ifc.Base.IfcClasses.IfcRepresentation>(this, "MappedRepresentation", value);
                refMappedRepresentation = new Unknown(key);
            }
        }
        /// <summary>
        /// Relationship to IfcShapeAspect
        /// </summary>
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcShapeAspect> HasShapeAspects
        {
            get
            {
                EnsureLoaded();
                    // This collection has no setter and is only ever filled by LoadValues.
                    if (invAggHasShapeAspects == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcShapeAspect>>(invAggHasShapeAspects);
            }
        }
        /// <summary>
        /// The items that are mapping to the represented source, to support instantiation of it into that representation contexts where it is used inside IfcShapeRepresentation
        /// </summary>
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcMappedItem> MapUsage
        {
            get
            {
                EnsureLoaded();
                if (invAggMapUsage == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcMappedItem>>(invAggMapUsage);
            }
        }

        #region Load functions

        protected override void LoadValues(System.Data.DataRow row)
        {
            // Reference columns become Unknown keys that are resolved on read, while the two
            // collection columns are resolved now. For example, a MappedRepresentation value of 3
            // stores new Unknown(3). Absent or DBNull columns leave fields unchanged.
            DataColumnCollection columns = row.Table.Columns;
            if (columns.Contains("MappingOrigin"))
            {
                long? value = row.Field<long?>("MappingOrigin");
                if (value.HasValue)
                    refMappingOrigin = new Unknown(value.Value);
            }
            if (columns.Contains("MappedRepresentation"))
            {
                long? value = row.Field<long?>("MappedRepresentation");
                if (value.HasValue)
                    refMappedRepresentation = new Unknown(value.Value);
            }
            if (columns.Contains("HasShapeAspects"))
            {
                long? value = row.Field<long?>("HasShapeAspects");
                if (value.HasValue)
                    invAggHasShapeAspects = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcShapeAspect>>(value.Value);
            }
            if (columns.Contains("MapUsage"))
            {
                long? value = row.Field<long?>("MapUsage");
                if (value.HasValue)
                    invAggMapUsage = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcMappedItem>>(value.Value);
            }
        }

        #endregion
    }
}
