/*
 * Object placement holding two references, a linear axis placement and a 3D Cartesian position.
 * Both are loaded by id from a DataRow and resolved through ObjectStore on each read.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public class IfcLinearPlacement : IfcObjectPlacement
	{
		private IfcAxis2PlacementLinear refRelativePlacement;
		/// <summary>
		/// Kept independently of RelativePlacement; nothing here derives one from the other or
		/// keeps them consistent.
		/// </summary>
		private IfcAxis2Placement3D refCartesianPosition;
		public IfcAxis2PlacementLinear RelativePlacement
		{
			get
			{
				this.EnsureLoaded();
				return refRelativePlacement == null ? null : ObjectStore.Get<IfcAxis2PlacementLinear>(refRelativePlacement);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcAxis2PlacementLinear>(this, "RelativePlacement", value);
				refRelativePlacement = value;
			}
		}
		public IfcAxis2Placement3D CartesianPosition
		{
			get
			{
				this.EnsureLoaded();
				return refCartesianPosition == null ? null : ObjectStore.Get<IfcAxis2Placement3D>(refCartesianPosition);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcAxis2Placement3D>(this, "CartesianPosition", value);
				refCartesianPosition = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			// Base placement columns are read first, then RelativePlacement and CartesianPosition.
			// A row may supply either, both or neither.
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? relativePlacementId = columns.Contains("RelativePlacement") ? row.Field<long?>("RelativePlacement") : null;
			if (relativePlacementId.HasValue)
			{
				refRelativePlacement = ObjectStore.Get<IfcAxis2PlacementLinear>(relativePlacementId.Value, false, null);
			}
			long? cartesianPositionId = columns.Contains("CartesianPosition") ? row.Field<long?>("CartesianPosition") : null;
			if (cartesianPositionId.HasValue)
			{
				refCartesianPosition = ObjectStore.Get<IfcAxis2Placement3D>(cartesianPositionId.Value, false, null);
			}
		}
	}
}
