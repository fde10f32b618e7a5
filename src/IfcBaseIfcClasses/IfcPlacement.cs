/*
 * Abstract base for placements, holding only a location reference as an Unknown wrapper around its
 * id. The getter turns it into an IfcPoint through ObjectStore.Get, and LoadValues fills it after
 * the base fields.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public abstract partial class IfcPlacement : IfcGeometricRepresentationItem
	{
		private Unknown refLocation;
		
		public IfcPoint Location
		{
			get
			{
				this.EnsureLoaded();
				if ((this.refLocation == null))
				{
					return null;
				}
				return ObjectStore.Get<IfcPoint>(this.refLocation);
			}
			set
			{
				// The id returned by the store is what gets cached, not the point passed in.
				long refId = ObjectStore.SetInstanceAttribute(this, "Location", value);
				this.refLocation = new Unknown(refId);
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			if (columns.Contains("Location"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("Location");
				if (refId.HasValue)
				{
					this.refLocation = new Unknown(refId.Value);
				}
			}
		}
	}
}
