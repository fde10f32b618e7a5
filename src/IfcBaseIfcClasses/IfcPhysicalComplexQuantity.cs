/*
 * Adds three text attributes and a list of member quantities to the physical-quantity base. The
 * text values sit in the Attributes dictionary. The list is a cached handle that LoadValues fills
 * by id and the getter resolves through ObjectStore.Get.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public partial class IfcPhysicalComplexQuantity : IfcPhysicalQuantity
	{
		private Aggregate<IfcPhysicalQuantity> aggHasQuantities;
		
		public IfcLabel Discrimination
		{
			get
			{
				return ((IfcLabel)(((string)(this.Attributes["Discrimination"]))));
			}
			set
			{
				this.SetAttribute<System.String>("Discrimination", value);
			}
		}
		
		public IfcLabel Quality
		{
			get
			{
				return ((IfcLabel)(((string)(this.Attributes["Quality"]))));
			}
			set
			{
				this.SetAttribute<System.String>("Quality", value);
			}
		}
		
		public IfcLabel Usage
		{
			get
			{
				return ((IfcLabel)(((string)(this.Attributes["Usage"]))));
			}
			set
			{
				this.SetAttribute<System.String>("Usage", value);
			}
		}
		
		public Aggregate<IfcPhysicalQuantity> HasQuantities
		{
			get
			{
				this.EnsureLoaded();
				if ((this.aggHasQuantities == null))
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcPhysicalQuantity>>(this.aggHasQuantities);
			}
			set
			{
				// The store write comes before caching, so a failed write leaves aggHasQuantities
				// as it was.
				ObjectStore.SetAggregateAttribute(this, "HasQuantities", value);
				this.aggHasQuantities = value;
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			// The base call runs first, so the inherited HasExternalReferences and PartOfComplex
			// handles are filled before HasQuantities.
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			if (columns.Contains("HasQuantities"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("HasQuantities");
				if (refId.HasValue)
				{
					this.aggHasQuantities = ObjectStore.Get<Aggregate<IfcPhysicalQuantity>>(refId.Value, false, null);
				}
			}
		}
	}
}
