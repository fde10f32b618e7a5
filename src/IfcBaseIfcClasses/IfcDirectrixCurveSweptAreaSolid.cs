/*
 * Abstract swept solid that follows a directrix curve between untyped start and end parameters.
 * The directrix is kept as an Unknown id wrapper: loading builds it from the row's id, the setter
 * builds it from the long that SetInstanceAttribute returns, and the getter resolves it to a curve
 * through the object store.
 */
using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcDirectrixCurveSweptAreaSolid : Ifc.Base.IfcClasses.IfcSweptAreaSolid
	{
		private Ifc.Base.Unknown refDirectrix;

		public object StartParam
		{
			get { return Attributes["StartParam"]; }
			set { SetAttribute("StartParam", value); }
		}

		public object EndParam
		{
			get { return Attributes["EndParam"]; }
			set { SetAttribute("EndParam", value); }
		}

		public IfcCurve Directrix
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refDirectrix == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcCurve>(refDirectrix); }
			//when setting the property make sure to overwrite the underlaying store
			set { long OwningInstanceId = ObjectStore.SetInstanceAttribute(this, "Directrix", value); refDirectrix = new Ifc.Base.Unknown(OwningInstanceId); }
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns;
			long? referencedId;
			referencedId = null;
			if(columns.Contains("Directrix")) referencedId = row.Field<long?>("Directrix");
			// No Directrix column or a null cell leaves the reference null.
			if (referencedId.HasValue) refDirectrix = new Unknown(referencedId.Value);
		}

	}
}
