namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// The IfcRelAssignsToControl is an association that links IfcControl entities to other physical objects according to IfcRelAssigns. In most cases this would be an assignment between quantiites and products, but the classifications and finite element analysis model views also fall into this category.
	/// </summary>
	public class IfcRelAssignsToControl : IfcRelAssigns
	{
		/// <summary>
		/// Wrapped id, resolved to the control only when the getter runs.
		/// </summary>
		private Unknown refRelatingControl;

		/// <summary>
		/// Control that relates to the assigned objects controlling their lifecycle.
		/// </summary>
		public IfcControl RelatingControl
		{
			get
			{
				// Loading must come first because LoadValues is the only place the id is read from
				// the row.
				EnsureLoaded();
				if (refRelatingControl == null) return null;
				return ObjectStore.Get<IfcControl>(refRelatingControl);
			}
			set
			{
				// The id returned by the store is wrapped, so the getter always resolves through
				// the store.
				long intValue = ObjectStore.SetInstanceAttribute<IfcControl>(this, "RelatingControl", value);
				refRelatingControl = new Unknown(intValue);
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingControl;
			intRelatingControl = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the control unset, and the getter then returns
			// null.
			if (cols.Contains("RelatingControl")) intRelatingControl = row.Field<long?>("RelatingControl");
			#pragma warning restore CS0162
			if (intRelatingControl != null) refRelatingControl = new Unknown((long)intRelatingControl);
		}
	}

}
