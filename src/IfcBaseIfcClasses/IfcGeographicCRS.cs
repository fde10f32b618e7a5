/*
 * Holds a geographic coordinate reference system. PrimeMeridian is a string kept in the Attributes
 * store, and the two unit references are cached as Unknown wrappers rather than as typed
 * instances.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcGeographicCRS : IfcCoordinateReferenceSystem
	{
		public IfcIdentifier PrimeMeridian
		{
			get { return (IfcIdentifier)(string)(Attributes["PrimeMeridian"]); }
			set { SetAttribute("PrimeMeridian", (string)value); }
		}

		/// <summary>
		/// Stored as an Unknown built from a raw id, which LoadValues creates without calling
		/// ObjectStore; a typed IfcNamedUnit is obtained only when the getter asks ObjectStore for
		/// it.
		/// </summary>
		private Unknown refAngleUnit;
	
		public IfcNamedUnit AngleUnit
		{
			get
			{
				EnsureLoaded();

				if (refAngleUnit == null)
					return null;

				return ObjectStore.Get<IfcNamedUnit>(refAngleUnit);
			}
			
			set 
			{
				// The value returned by SetInstanceAttribute, not the instance passed in, is what
				// gets wrapped and cached.
				var __v = ObjectStore.SetInstanceAttribute<IfcNamedUnit>(this, "AngleUnit", value);
				refAngleUnit = new Unknown(__v);
			}
		}

		private Unknown refHeightUnit;
	
		public IfcNamedUnit HeightUnit
		{
			get
			{
				EnsureLoaded();

				if (refHeightUnit == null)
					return null;

				return ObjectStore.Get<IfcNamedUnit>(refHeightUnit);
			}
			
			set 
			{
				var __v = ObjectStore.SetInstanceAttribute<IfcNamedUnit>(this, "HeightUnit", value);
				refHeightUnit = new Unknown(__v);
			}
		}

        protected override void LoadValues(System.Data.DataRow row)
        {
            base.LoadValues(row);

            System.Data.DataColumnCollection cols = row.Table.Columns;
		
			if (cols.Contains("AngleUnit"))
			{
				var value = row.Field<long?>("AngleUnit");
				if (value != null)
					refAngleUnit = new Unknown((long)value);
			}
		
			if (cols.Contains("HeightUnit"))
			{
				var value = row.Field<long?>("HeightUnit");
				if (value != null)
					refHeightUnit = new Unknown((long)value);
			}
        }
	}
}
