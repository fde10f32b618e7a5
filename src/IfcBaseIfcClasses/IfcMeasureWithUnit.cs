/*
 * Pairs a raw value, returned from Attributes without any conversion, with a unit reference. The
 * unit is kept as an IInstance: loading wraps its id in Unknown, and the getter resolves it with
 * the non-generic ObjectStore.Get and casts the result to IfcUnit.
 */
using System;
using System.Data;
using System.Linq;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMeasureWithUnit : Instance, IfcAppliedValueSelect, IfcMetricValueSelect
	{
			
		private IInstance refUnitComponent;

		public Object ValueComponent { get { return Attributes["ValueComponent"] as Object; } set { SetAttribute("ValueComponent", value); } }
		public IfcUnit UnitComponent
		{
			get
			{
				EnsureLoaded();
				if (refUnitComponent != null) return (IfcUnit)ObjectStore.Get(refUnitComponent);
				return null;
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "UnitComponent", (Instance)value);
				refUnitComponent = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			DataColumnCollection cols = row.Table.Columns;

			Nullable<Int64> ucid = null;
			if (cols.Contains("UnitComponent")) ucid = row.Field<Nullable<Int64>>("UnitComponent");
			if (ucid != null) refUnitComponent = new Unknown(ucid.Value);
		}
	}
}
