namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Linq;

	public abstract class IfcOffsetCurve : IfcCurve
	{
		/// <summary>
		/// Stored as an Unknown id wrapper, resolved through the store on each read.
		/// </summary>
		private Unknown refBasisCurve;
		public IfcCurve BasisCurve
		{
			get 
			{
				EnsureLoaded();
				if (refBasisCurve == null) return null;
				return ObjectStore.Get<IfcCurve>(refBasisCurve); 
			}
			set
			{
				// The id returned by the store becomes the local link, so the field matches the
				// persisted reference.
				var id = ObjectStore.SetInstanceAttribute<IfcCurve>(this, "BasisCurve", value);
				this.refBasisCurve = new Unknown(id);
			} 
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns; // Set of available columns, the row may not contain all...
			long? aux; // This is an auxiliar variable, that holds the primitive value of the DB row
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("BasisCurve")) aux = row.Field<long?>("BasisCurve"); // Get row value using DataRos extension method (it avoids object nullity issues)
			// A missing or null BasisCurve column leaves the link null and BasisCurve returns
			// null.
			if(aux != null) this.refBasisCurve = new Unknown(aux.Value); // Get referenced Instance by Id
		}
	}
}
