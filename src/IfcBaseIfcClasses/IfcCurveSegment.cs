using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Curve segment with placement and a parent curve. Both references are stored as Unknown ids
	/// and resolved only when read.
	/// </summary>
	public class IfcCurveSegment : Ifc.Base.IfcClasses.IfcSegment
	{
		private Ifc.Base.Unknown refPlacement;
		private Ifc.Base.Unknown refParentCurve;

		public object SegmentStart
		{
			// Start and length are untyped and pass through unconverted, so callers must check the
			// runtime type themselves.
			get { return Attributes["SegmentStart"]; }
			set { SetAttribute("SegmentStart", value); }
		}

		public object SegmentLength
		{
			get { return Attributes["SegmentLength"]; }
			set { SetAttribute("SegmentLength", value); }
		}

		public IfcPlacement Placement
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refPlacement == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcPlacement>(refPlacement); }
			//when setting the property make sure to overwrite the underlaying store
			set { long OwningInstanceId = ObjectStore.SetInstanceAttribute(this, "Placement", value); refPlacement = new Ifc.Base.Unknown(OwningInstanceId); }
		}

		public IfcCurve ParentCurve
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refParentCurve == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcCurve>(refParentCurve); }
			//when setting the property make sure to overwrite the underlaying store
			set { long OwningInstanceId = ObjectStore.SetInstanceAttribute(this, "ParentCurve", value); refParentCurve = new Ifc.Base.Unknown(OwningInstanceId); }
		}


		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns;
			long? referencedId;
			referencedId = null;
			if(columns.Contains("Placement")) referencedId = row.Field<long?>("Placement");
			// If the column is missing, an earlier handle is kept, because the field is not
			// cleared first.
			if (referencedId.HasValue) refPlacement = new Unknown(referencedId.Value);
			referencedId = null;
			if(columns.Contains("ParentCurve")) referencedId = row.Field<long?>("ParentCurve");
			if (referencedId.HasValue) refParentCurve = new Unknown(referencedId.Value);
		}

	}
}
