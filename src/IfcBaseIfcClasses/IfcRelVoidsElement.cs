/*
 * Links a building element to an opening element through two references stored as Unknown keys.
 * After the base loader runs, LoadValues turns each non-null column into a key wrapper. The
 * getters call EnsureLoaded and resolve the key through ObjectStore on every read. The setters
 * write the attribute through ObjectStore and keep only the key it returns.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcRelVoidsElement : IfcRelDecomposes
    {
        private Unknown refRelatingBuildingElement;
        private Unknown refRelatedOpeningElement;

        public Ifc.Base.IfcClasses.IfcElement RelatingBuildingElement
        {
            get
            {
                EnsureLoaded();
                // A null field means no reference was loaded or set, and the getter returns null
                // without touching the store.
                if (refRelatingBuildingElement == null)
                {
                    return null;
                }
                return ObjectStore.Get<Ifc.Base.IfcClasses.IfcElement>(refRelatingBuildingElement);
            }
            set
            {
                long key = ObjectStore.SetInstanceAttribute<Ifc.Base.IfcClasses.IfcElement>(this, "RelatingBuildingElement", value);
                refRelatingBuildingElement = new Unknown(key);
            }
        }
        public Ifc.Base.IfcClasses.IfcFeatureElementSubtraction RelatedOpeningElement
        {
            get
            {
                EnsureLoaded();
                if (refRelatedOpeningElement == null)
                {
                    return null;
                }
                return ObjectStore.Get<Ifc.Base.IfcClasses.IfcFeatureElementSubtraction>(refRelatedOpeningElement);
            }
            set
            {
                // The store-assigned key replaces any earlier one, so the previous opening is no
                // longer reachable through this property.
                long key = ObjectStore.SetInstanceAttribute<Ifc.Base.IfcClasses.IfcFeatureElementSubtraction>(this, "RelatedOpeningElement", value);
                refRelatedOpeningElement = new Unknown(key);
            }
        }

        #region Load functions

        protected override void LoadValues(System.Data.DataRow row)
        {
            base.LoadValues(row);
            System.Data.DataColumnCollection columns = row.Table.Columns;
            if (columns.Contains("RelatingBuildingElement"))
            {
                // Field<long?> returns null for DBNull, so an empty column keeps any key already
                // held.
                long? value = row.Field<long?>("RelatingBuildingElement");
                if (value.HasValue)
                    refRelatingBuildingElement = new Unknown(value.Value);
            }
            if (columns.Contains("RelatedOpeningElement"))
            {
                long? value = row.Field<long?>("RelatedOpeningElement");
                if (value.HasValue)
                    refRelatedOpeningElement = new Unknown(value.Value);
            }
        }

        #endregion
    }
}
