/*
 * Represents a line as a point and a direction vector. Both are references that LoadValues fills
 * from the Pnt and Dir id columns, and each getter resolves them through ObjectStore after
 * EnsureLoaded.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public class IfcLine : IfcCurve
	{
		private IfcCartesianPoint refPnt;
		private IfcVector refDir;
		public IfcCartesianPoint Pnt
		{
			get
			{
				this.EnsureLoaded();
				return refPnt == null ? null : ObjectStore.Get<IfcCartesianPoint>(refPnt);
			}
			set
			{
				// As in every setter here, the store is written before the cached field.
				ObjectStore.SetInstanceAttribute<IfcCartesianPoint>(this, "Pnt", value);
				refPnt = value;
			}
		}
		public IfcVector Dir
		{
			get
			{
				this.EnsureLoaded();
				return refDir == null ? null : ObjectStore.Get<IfcVector>(refDir);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcVector>(this, "Dir", value);
				refDir = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? pntId = columns.Contains("Pnt") ? row.Field<long?>("Pnt") : null;
			if (pntId.HasValue)
			{
				refPnt = ObjectStore.Get<IfcCartesianPoint>(pntId.Value, false, null);
			}
			// Each column is handled on its own, so a row with only Pnt leaves Dir as it was.
			long? dirId = columns.Contains("Dir") ? row.Field<long?>("Dir") : null;
			if (dirId.HasValue)
			{
				refDir = ObjectStore.Get<IfcVector>(dirId.Value, false, null);
			}
		}
	}
}
