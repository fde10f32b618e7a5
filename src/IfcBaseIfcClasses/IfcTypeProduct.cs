/*
 * Type object that can serve as an IfcProductSelect, with a Tag label, a writable
 * RepresentationMaps aggregate and a read-only ReferencedBy aggregate. Both aggregates are cached
 * in fields that LoadValues fills from row ids once the base class has loaded its own attributes.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public class IfcTypeProduct : IfcTypeObject, IfcProductSelect
    {
        
        #region Attributes

        private Aggregate<IfcRepresentationMap> aggRepresentationMaps;
        private Aggregate<IfcRelAssignsToProduct> invAggReferencedBy;

        public IfcLabel Tag { get { return (IfcLabel)(string)Attributes["Tag"]; } set { SetAttribute("Tag", (string)value); } }
        
        /// <summary>
        /// Setting writes through ObjectStore first and only then updates the cache, so if the
        /// write throws, the cached field keeps its old value.
        /// </summary>
        public Aggregate<IfcRepresentationMap> RepresentationMaps{ get { EnsureLoaded(); if (aggRepresentationMaps == null) return null; else return ObjectStore.Get<Aggregate<IfcRepresentationMap>>(aggRepresentationMaps); } set { ObjectStore.SetAggregateAttribute(this, "RepresentationMaps", value); aggRepresentationMaps = value; } }

        /// <summary>
        /// Has no setter; its field is filled only in LoadValues.
        /// </summary>
        public Aggregate<IfcRelAssignsToProduct> ReferencedBy { get { EnsureLoaded(); if (invAggReferencedBy == null) return null; return ObjectStore.Get<Aggregate<IfcRelAssignsToProduct>>(invAggReferencedBy); } }

        #endregion


        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            var cols = row.Table.Columns;

            #region Attributes

            long? RepresentationMaps = null;
            if (cols.Contains("RepresentationMaps")) RepresentationMaps = row.Field<long?>("RepresentationMaps");
            if (RepresentationMaps.HasValue) aggRepresentationMaps = ObjectStore.Get<Aggregate<IfcRepresentationMap>>(RepresentationMaps.Value);

            long? ReferencedBy = null;
            if (cols.Contains("ReferencedBy")) ReferencedBy = row.Field<long?>("ReferencedBy");
            if (ReferencedBy.HasValue) invAggReferencedBy = ObjectStore.Get<Aggregate<IfcRelAssignsToProduct>>(ReferencedBy.Value);
            #endregion

        }
    }

}
