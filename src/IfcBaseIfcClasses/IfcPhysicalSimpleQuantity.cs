/*
 * Adds a unit reference to the quantity base. The reference is kept as an Unknown wrapper around
 * the stored id and becomes an IfcNamedUnit only when the getter calls ObjectStore.Get.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public abstract partial class IfcPhysicalSimpleQuantity : IfcPhysicalQuantity
	{
		private Unknown refUnit;
		
		public IfcNamedUnit Unit
		{
			get
			{
				this.EnsureLoaded();
				if ((this.refUnit == null))
				{
					return null;
				}
				return ObjectStore.Get<IfcNamedUnit>(this.refUnit);
			}
			set
			{
				// SetInstanceAttribute returns the id written for the unit. The field wraps that
				// id instead of caching the instance.
				long refId = ObjectStore.SetInstanceAttribute(this, "Unit", value);
				this.refUnit = new Unknown(refId);
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			if (columns.Contains("Unit"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("Unit");
				if (refId.HasValue)
				{
					this.refUnit = new Unknown(refId.Value);
				}
			}
		}
	}
}
