/*
 * Local placement whose single relative placement is a select. Loading stores only its id in an
 * Unknown placeholder, and reading resolves it through ObjectStore and casts it to
 * IfcAxis2Placement.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public class IfcLocalPlacement : IfcObjectPlacement
	{
		private IInstance refRelativePlacement;
		public IfcAxis2Placement RelativePlacement
		{
			get
			{
				this.EnsureLoaded();
				return refRelativePlacement == null ? null : (IfcAxis2Placement)ObjectStore.Get(refRelativePlacement);
			}
			set
			{
				// Values that are not Instance objects fail this cast, while null passes through.
				ObjectStore.SetInstanceAttribute(this, "RelativePlacement", (Instance)value);
				refRelativePlacement = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? relativePlacementId = columns.Contains("RelativePlacement") ? row.Field<long?>("RelativePlacement") : null;
			if (relativePlacementId.HasValue)
			{
				refRelativePlacement = new Unknown(relativePlacementId.Value);
			}
		}
	}
}
