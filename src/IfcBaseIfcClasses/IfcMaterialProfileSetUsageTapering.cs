/*
 * Extends the profile set usage with an end cardinal point and a second profile set for the end
 * side, loaded and resolved the same way as the first. LoadValues calls the base loader first, so
 * ForProfileSet is filled before ForProfileEndSet is read from its own column.
 */
using System;
using System.Data;
using System.Linq;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMaterialProfileSetUsageTapering : IfcMaterialProfileSetUsage
	{    
		private IfcMaterialProfileSet refForProfileEndSet;

		public IfcCardinalPointReference CardinalEndPoint { get { return (IfcCardinalPointReference)(Int32?)Attributes["CardinalEndPoint"]; } set { SetAttribute("CardinalEndPoint", (Int32?)value); } }
		public IfcMaterialProfileSet ForProfileEndSet
		{
			get
			{
				EnsureLoaded();
				if (refForProfileEndSet != null) return ObjectStore.Get<IfcMaterialProfileSet>(refForProfileEndSet);
				return null;
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "ForProfileEndSet", value);
				refForProfileEndSet = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

		    Nullable<Int64> id = null;
		    if (cols.Contains("ForProfileEndSet")) id = row.Field<Nullable<Int64>>("ForProfileEndSet");
			if (id != null) refForProfileEndSet = ObjectStore.Get<IfcMaterialProfileSet>(id.Value);
		}
	}
}
