using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// One factor of a derived unit, a named unit raised to Exponent.
	/// </summary>
	public class IfcDerivedUnitElement : Ifc.Base.Instance
	{
		private Ifc.Base.Unknown refUnit;

		public int? Exponent
		{
			// Direct int? cast. A stored long or other boxed type throws InvalidCastException.
			get { return (int?)Attributes["Exponent"]; }
			set { SetAttribute("Exponent", value); }
		}

		public IfcNamedUnit Unit
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refUnit == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcNamedUnit>(refUnit); }
			//when setting the property make sure to overwrite the underlaying store
			set { long OwningInstanceId = ObjectStore.SetInstanceAttribute(this, "Unit", value); refUnit = new Ifc.Base.Unknown(OwningInstanceId); }
		}

		protected override void LoadValues(DataRow row)
		{
			var columns = row.Table.Columns;
			long? referencedId;
			referencedId = null;
			if(columns.Contains("Unit")) referencedId = row.Field<long?>("Unit");
			// The unit is kept as an Unknown id and resolved on read. base.LoadValues is not
			// called.
			if (referencedId.HasValue) refUnit = new Unknown(referencedId.Value);
		}

	}
}
