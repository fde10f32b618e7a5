/*
 * Abstract solid model base that holds one outer closed shell reference, loaded by id from the
 * Outer column and resolved through ObjectStore when read.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public abstract class IfcManifoldSolidBrep : IfcSolidModel
	{
		private IfcClosedShell refOuter;
		public IfcClosedShell Outer
		{
			get
			{
				this.EnsureLoaded();
				return refOuter == null ? null : ObjectStore.Get<IfcClosedShell>(refOuter);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcClosedShell>(this, "Outer", value);
				refOuter = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			// Subclasses that call this loader get the Outer shell after the solid model columns.
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? outerId = columns.Contains("Outer") ? row.Field<long?>("Outer") : null;
			if (outerId.HasValue)
			{
				refOuter = ObjectStore.Get<IfcClosedShell>(outerId.Value, false, null);
			}
		}
	}
}
