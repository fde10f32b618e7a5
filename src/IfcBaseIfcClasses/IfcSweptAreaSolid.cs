/*
 * Abstract swept solid with two references: SweptArea is kept as an Unknown id wrapper and
 * Position as a cached placement object. Setters record the value in ObjectStore before updating
 * the field. LoadValues fills both fields from nullable id columns, and getters call EnsureLoaded
 * and resolve through ObjectStore.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcSweptAreaSolid : IfcSolidModel
	{
		private Unknown refSweptArea;
		private IfcAxis2Placement3D refPosition;

		public  IfcProfileDef SweptArea
		{
			get
			{
				EnsureLoaded();
				if (refSweptArea == null)
					return null;
				return ObjectStore.Get<IfcProfileDef>(refSweptArea);
			}
			set
			{
				// Only the id returned by the store is kept for the profile, not the instance
				// passed in.
				long value_instanceID = ObjectStore.SetInstanceAttribute<IfcProfileDef>(this, "SweptArea", value);
				refSweptArea = new Unknown(value_instanceID);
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
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			System.Nullable<long> SweptArea_ID = null;
			if (columns.Contains("SweptArea"))
				SweptArea_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("SweptArea");
			if (SweptArea_ID.HasValue)
				refSweptArea = new Unknown(SweptArea_ID.Value);
			System.Nullable<long> Position_ID = null;
			if (columns.Contains("Position"))
				Position_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("Position");
			if (Position_ID.HasValue)
				refPosition = ObjectStore.Get<IfcAxis2Placement3D>(Position_ID.Value, false, null);
		}
	}
}
