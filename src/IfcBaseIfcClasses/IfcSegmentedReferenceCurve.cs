/*
 * Extends a composite curve with a base curve and an end placement, both stored as ids and
 * resolved through ObjectStore when read. Setting either one records it with the store first and
 * then keeps the returned id. LoadValues reads both ids from a spreadsheet row after the
 * composite-curve columns have been loaded.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSegmentedReferenceCurve
	/// </summary>
	public partial class IfcSegmentedReferenceCurve : IfcCompositeCurve
	{
		/// <summary>
		/// Holds an Unknown made from the base curve's id. BaseCurve returns null only while this
		/// field is still null.
		/// </summary>
		private Unknown refBaseCurve;
		[DataMember(Order = 0)]
		public IfcBoundedCurve BaseCurve
		{
			get
			{
				EnsureLoaded();
				if (this.refBaseCurve == null) { return null; }
				return ObjectStore.Get<IfcBoundedCurve>(this.refBaseCurve);
			}
			set
			{
				// The setter stores the store-assigned id wrapped in a new Unknown, so the getter
				// always resolves the curve through ObjectStore.
				long newExpressID = ObjectStore.SetInstanceAttribute<IfcBoundedCurve>(this, "BaseCurve", value);
				this.refBaseCurve = new Unknown(newExpressID);
			}
		}

		private Unknown refEndPoint;
		[DataMember(Order = 1)]
		public IfcPlacement EndPoint
		{
			get
			{
				EnsureLoaded();
				if (this.refEndPoint == null) { return null; }
				return ObjectStore.Get<IfcPlacement>(this.refEndPoint);
			}
			set
			{
				long newExpressID = ObjectStore.SetInstanceAttribute<IfcPlacement>(this, "EndPoint", value);
				this.refEndPoint = new Unknown(newExpressID);
			}
		}

		/// <summary>
		/// Populate with values from a spreadsheet row, used to deserialize from spreadsheets
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			// Base loading runs first, so the composite curve's own columns are already set before
			// the two references are read.
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			if (cols.Contains("BaseCurve"))
			{
				long? ptrBaseCurve = row.Field<long?>("BaseCurve");
				if (ptrBaseCurve.HasValue)
				{
					// Only the id is kept. The IfcBoundedCurve is looked up when BaseCurve is next
					// read.
					this.refBaseCurve = new Unknown(ptrBaseCurve.Value);
				}
			}

			if (cols.Contains("EndPoint"))
			{
				long? ptrEndPoint = row.Field<long?>("EndPoint");
				if (ptrEndPoint.HasValue)
				{
					this.refEndPoint = new Unknown(ptrEndPoint.Value);
				}
			}
		}
		
		public IfcSegmentedReferenceCurve() {}
	}
}
