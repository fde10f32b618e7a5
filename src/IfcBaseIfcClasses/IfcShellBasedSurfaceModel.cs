/*
 * Wraps a single list of shells in a geometric item. The list is read through ObjectStore after
 * EnsureLoaded, is written to the store before the field changes, and is loaded from a spreadsheet
 * row by LoadValues.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcShellBasedSurfaceModel
	/// </summary>
	public partial class IfcShellBasedSurfaceModel : IfcGeometricRepresentationItem
	{
		private Aggregate<IfcShell> aggSbsmBoundary;
		public Aggregate<IfcShell> SbsmBoundary
		{
			get
			{
				EnsureLoaded();
				if (this.aggSbsmBoundary == null) { return null; }
				return ObjectStore.Get<Aggregate<IfcShell>>(this.aggSbsmBoundary);
			}
			set
			{
				// The store is updated before the field, so if SetAggregateAttribute throws, the
				// field still holds the old list.
				ObjectStore.SetAggregateAttribute<IfcShell>(this, "SbsmBoundary", value);
				this.aggSbsmBoundary = value;
			}
		}

		/// <summary>
		/// Populate with values from a spreadsheet row, used to deserialize from spreadsheets
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

			if (cols.Contains("SbsmBoundary"))
			{
				long? ptrSbsmBoundary = row.Field<long?>("SbsmBoundary");
				if (ptrSbsmBoundary.HasValue)
				{
					// A null cell or a missing column leaves SbsmBoundary as it was. Otherwise the
					// aggregate is fetched right away by its id.
					this.aggSbsmBoundary = ObjectStore.Get<Aggregate<IfcShell>>(ptrSbsmBoundary.Value);
				}
			}
		}
		
		public IfcShellBasedSurfaceModel() {}
	}
}
