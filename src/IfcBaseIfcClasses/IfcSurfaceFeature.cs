/*
 * Exposes a surface feature's optional type from Attributes and the single relationship, if any,
 * that adheres it to an element. That relationship is read from an inverse list loaded by key.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcSurfaceFeature exposes the following attributes:
        PredefinedType	  - 	IfcSurfaceFeatureTypeEnum (System.Nullable<System.Int32>)
        AdheresToElement 	- 	Aggregate of IfcRelAdheresToElement
    */
    public partial class IfcSurfaceFeature: IfcFeatureElement
    {
        public IfcSurfaceFeatureTypeEnum? PredefinedType
        {
            get {
                object val = Attributes["PredefinedType"];
                // Returns null for any stored value that is neither an exactly named member nor an
                // already typed enum value.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcSurfaceFeatureTypeEnum), val)) return (IfcSurfaceFeatureTypeEnum?)Enum.Parse(typeof(IfcSurfaceFeatureTypeEnum), (string)val);
                if (val is IfcSurfaceFeatureTypeEnum) return (IfcSurfaceFeatureTypeEnum?)val;
                else return null;
            }
            set { SetAttribute("PredefinedType", value); }
        }
        /// <summary>
        /// Holds the whole list, even though the property exposes at most one entry.
        /// </summary>
        Aggregate< IfcRelAdheresToElement> invAggRefAdheresToElement;
        public IfcRelAdheresToElement AdheresToElement
        {
            get 
			{ 
				EnsureLoaded();
				if(invAggRefAdheresToElement == null) return null;
				Aggregate< IfcRelAdheresToElement> agg = ObjectStore.Get< Aggregate<IfcRelAdheresToElement> >(invAggRefAdheresToElement); 
				// Only the first entry is returned: an empty list gives null, and any further
				// entries are ignored.
				return (agg.Count > 0) ? agg[0] : null;
			}
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? invKey_0 = null;
            if (cols.Contains("AdheresToElement")) invKey_0 = row.Field<long?>("AdheresToElement");
            if (invKey_0  != null) invAggRefAdheresToElement = ObjectStore.Get< Aggregate< IfcRelAdheresToElement> >(invKey_0.Value, false);
        }
    }
}
