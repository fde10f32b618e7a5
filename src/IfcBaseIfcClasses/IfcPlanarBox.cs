/*
 * Adds a placement reference to the planar extent. It is held through the IInstance interface, so
 * the field can hold either the caller's value or an Unknown id wrapper from LoadValues.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public partial class IfcPlanarBox : IfcPlanarExtent
	{
		private IInstance refPlacement;
		
		public IfcAxis2Placement Placement
		{
			get
			{
				this.EnsureLoaded();
				if ((this.refPlacement == null))
				{
					return null;
				}
				// The non-generic Get is used, and its result is cast to IfcAxis2Placement.
				return ((IfcAxis2Placement)(ObjectStore.Get(this.refPlacement)));
			}
			set
			{
				// The cast to Instance throws InvalidCastException if the value's type does not
				// derive from Instance.
				ObjectStore.SetInstanceAttribute(this, "Placement", ((Instance)(value)));
				this.refPlacement = value;
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			if (columns.Contains("Placement"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("Placement");
				if (refId.HasValue)
				{
					this.refPlacement = new Unknown(refId.Value);
				}
			}
		}
	}
}
