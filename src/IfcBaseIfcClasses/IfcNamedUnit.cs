namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Linq;

	public abstract class IfcNamedUnit : Instance, IfcUnit
	{
		private IfcDimensionalExponents refDimensions;
		public IfcUnitEnum UnitType
		{
			get
			{
				object aux = Attributes["UnitType"];
				// A string is parsed only if it names a defined member; any other value, including
				// null or an unknown name, falls back to ABSORBEDDOSEUNIT, so an unset unit type
				// cannot be told apart from that member.
				if (aux is string && !string.IsNullOrEmpty(aux as string) && Enum.IsDefined(typeof(IfcUnitEnum), aux)) return (IfcUnitEnum)Enum.Parse(typeof(IfcUnitEnum), aux as string);
				if (aux is IfcUnitEnum) return (IfcUnitEnum)aux;
				else return IfcUnitEnum.ABSORBEDDOSEUNIT;
			}
			set
			{
				SetAttribute<IfcUnitEnum>("UnitType", value);
			}
		}
		public IfcDimensionalExponents Dimensions
		{
			get 
			{
				// EnsureLoaded fills refDimensions from the row before the null check, so the
				// check sees the stored link.
				EnsureLoaded();
				if (refDimensions == null) return null;
				return ObjectStore.Get<IfcDimensionalExponents>(refDimensions); 
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcDimensionalExponents>(this, "Dimensions", value);
				this.refDimensions = value;
			} 
		}
		/// <summary>
		/// Unlike the other loaders here, this does not call base.LoadValues, so only the
		/// Dimensions link is read from the row.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			var columns = row.Table.Columns; // Set of available columns, the row may not contain all...
			long? aux; // This is an auxiliar variable, that holds the primitive value of the DB row
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("Dimensions")) aux = row.Field<long?>("Dimensions"); // Get row value using DataRos extension method (it avoids object nullity issues)
			// Columns missing from the row or holding DB null leave refDimensions untouched, and
			// Dimensions then returns null.
			if(aux != null) this.refDimensions = ObjectStore.Get<IfcDimensionalExponents>(aux.Value, false); // Get referenced Instance by Id
		}
	}
}
