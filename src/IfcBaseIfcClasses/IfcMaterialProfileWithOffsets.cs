/*
 * Adds an aggregate of length offsets to a material profile. LoadValues relies on the
 * IfcMaterialProfile loader for Material, Profile and the inverse set, then caches the
 * OffsetValues aggregate from its id column. The getter resolves that aggregate through
 * ObjectStore after EnsureLoaded and returns null when none was loaded or set.
 */
using System;
using System.Data;
using System.Linq;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMaterialProfileWithOffsets : IfcMaterialProfile
	{
			
		private Aggregate<IfcLengthMeasure> aggOffsetValues;
		
		public Aggregate<IfcLengthMeasure> OffsetValues
		{
			get
			{
				EnsureLoaded();
				if (aggOffsetValues != null) return ObjectStore.Get<Aggregate<IfcLengthMeasure>>(aggOffsetValues);
				return null;
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcLengthMeasure>(this, "OffsetValues", value);
				aggOffsetValues = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

		    Nullable<Int64> ofid = null;
		    if (cols.Contains("OffsetValues")) ofid = row.Field<Nullable<Int64>>("OffsetValues");
			if (ofid != null) aggOffsetValues = ObjectStore.Get<Aggregate<IfcLengthMeasure>>(ofid.Value);
		}
		
	}
}
