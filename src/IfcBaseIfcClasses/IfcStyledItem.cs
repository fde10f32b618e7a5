/*
 * Attaches presentation styles to a representation item. It holds a label in Attributes, a
 * reference to the styled item stored as a key wrapped in Unknown, and a list of styles.
 * LoadValues fills the reference and the list from key columns. Each getter calls EnsureLoaded
 * before resolving them through ObjectStore.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcStyledItem exposes the following attributes:
        Name				- 	IfcLabel
        Item				- 	Unknown
        Styles 				- 	Aggregate of IfcPresentationStyle
    */
    public partial class IfcStyledItem: IfcRepresentationItem
    {
        public IfcLabel Name
        {
            get { return (string)Attributes["Name"];  }
            set { SetAttribute("Name", (string)value );	}
        }
        Unknown refItem;
        public IfcRepresentationItem Item
        {
            get 
			{
				EnsureLoaded(); 
				return refItem == null ? null : ObjectStore.Get< IfcRepresentationItem>(refItem); 
			}
			set 
			{
				// Only the store key returned by SetInstanceAttribute is kept. The getter
				// therefore resolves the item through ObjectStore by that key rather than holding
				// the instance passed in.
				long key = ObjectStore.SetInstanceAttribute(this, "Item",value);
				refItem = new Unknown(key); 
			}
        }
        Aggregate< IfcPresentationStyle> aggStyles;
        public Aggregate< IfcPresentationStyle> Styles
        {
            get 
			{ 
				EnsureLoaded(); 
				return aggStyles == null ? null : ObjectStore.Get< Aggregate<IfcPresentationStyle> >(aggStyles); 
			}
			set 
			{
				// The store is told first and the given aggregate is cached afterwards. The getter
				// still passes the cached aggregate through ObjectStore.Get.
				ObjectStore.SetAggregateAttribute<IfcPresentationStyle>(this, "Styles", value);
				aggStyles = value; 
			}
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? refKey_0 = null;
            if (cols.Contains("Item")) refKey_0 = row.Field<long?>("Item");
            if (refKey_0  != null) refItem = new Unknown(refKey_0.Value);
            long? aggKey_0 = null;
            if (cols.Contains("Styles")) aggKey_0 = row.Field<long?>("Styles");
            if (aggKey_0  != null) aggStyles = ObjectStore.Get< Aggregate<IfcPresentationStyle> >(aggKey_0.Value, false );
        }
    }
}
