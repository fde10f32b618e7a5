/*
 * Adds a link to one corresponding boundary and a read-only collection named Corresponds to the
 * first-level boundary. Unlike the key wrappers used by its base classes, the corresponding
 * boundary is held as a resolved object. LoadValues fetches it from ObjectStore straight away, and
 * the setter keeps the passed instance.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcRelSpaceBoundary2ndLevel : IfcRelSpaceBoundary1stLevel
    {
        private Ifc.Base.IfcClasses.IfcRelSpaceBoundary2ndLevel refCorrespondingBoundary;
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelSpaceBoundary2ndLevel> invAggCorresponds;

        public Ifc.Base.IfcClasses.IfcRelSpaceBoundary2ndLevel CorrespondingBoundary
        {
           get 
           {
               EnsureLoaded();
               if (refCorrespondingBoundary == null)
               {
                   return null;
               }
               return ObjectStore.Get<Ifc.Base.IfcClasses.IfcRelSpaceBoundary2ndLevel>(refCorrespondingBoundary);
           }
           set
           {
            // The key returned by the store is ignored here. The field holds the instance itself,
            // which the getter still passes through ObjectStore.Get.
            ObjectStore.SetInstanceAttribute<Ifc.Base.IfcClasses.IfcRelSpaceBoundary2ndLevel>(this, "CorrespondingBoundary", value);
            this.refCorrespondingBoundary = value;
           }
        }
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelSpaceBoundary2ndLevel> Corresponds
        {
            get
            {
                EnsureLoaded();
                if (invAggCorresponds == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelSpaceBoundary2ndLevel>>(invAggCorresponds);
            }
        }

        #region Load functions

        protected override void LoadValues(System.Data.DataRow row)
        {
            // Inherited columns are loaded first. Both store lookups in this method run at load
            // time rather than on first read.
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            if (columns.Contains("CorrespondingBoundary"))
            {
                long? value = row.Field<long?>("CorrespondingBoundary");
                if (value.HasValue)
                    refCorrespondingBoundary = ObjectStore.Get<IfcRelSpaceBoundary2ndLevel>(value.Value);
            }
            if (columns.Contains("Corresponds"))
            {
                long? value = row.Field<long?>("Corresponds");
                if (value.HasValue)
                    invAggCorresponds = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelSpaceBoundary2ndLevel>>(value.Value);
            }
        }

        #endregion
    }
}
