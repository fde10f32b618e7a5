/*
 * Abstract swept surface with two references: SweptCurve is a profile kept as an Unknown id
 * wrapper, and Position is a cached placement object. Setters write through ObjectStore before
 * updating the field. LoadValues fills both fields from nullable id columns, and getters call
 * EnsureLoaded before resolving through ObjectStore.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcSweptSurface : IfcSurface
	{
		private Unknown refSweptCurve;
		private IfcAxis2Placement3D refPosition;

		public  IfcProfileDef SweptCurve
		{
			get
			{
				EnsureLoaded();
				if (refSweptCurve == null)
					return null;
				return ObjectStore.Get<IfcProfileDef>(refSweptCurve);
			}
			set
			{
				// The profile passed in is not cached; only the id the store returns is wrapped
				// and kept.
				long value_instanceID = ObjectStore.SetInstanceAttribute<IfcProfileDef>(this, "SweptCurve", value);
				refSweptCurve = new Unknown(value_instanceID);
			}
		}
		public  IfcAxis2Placement3D Position
		{
			get
			{
				EnsureLoaded();
				if (refPosition == null)
					return null;
				return ObjectStore.Get<IfcAxis2Placement3D>(refPosition);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcAxis2Placement3D>(this, "Position", value);
				refPosition = value;
			}
		}
		/// <summary>
		/// A missing column or a null cell leaves the field's earlier value in place rather than
		/// clearing it.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			System.Nullable<long> SweptCurve_ID = null;
			if (columns.Contains("SweptCurve"))
				SweptCurve_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("SweptCurve");
			if (SweptCurve_ID.HasValue)
				refSweptCurve = new Unknown(SweptCurve_ID.Value);
			System.Nullable<long> Position_ID = null;
			if (columns.Contains("Position"))
				Position_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("Position");
			if (Position_ID.HasValue)
				refPosition = ObjectStore.Get<IfcAxis2Placement3D>(Position_ID.Value, false, null);
		}
	}
}
