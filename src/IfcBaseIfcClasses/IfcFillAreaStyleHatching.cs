/*
 * Exposes a hatching fill style's attributes from a shared attribute store. The hatch line start
 * and angle are read from and written to the Attributes dictionary directly. The three instance
 * references are cached in private fields and resolved through ObjectStore on each read.
 * LoadValues fills those fields from a data row's id columns. The setters write through
 * ObjectStore first and only then update the field, and every reference getter calls EnsureLoaded
 * before it checks its field.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcFillAreaStyleHatching : IfcGeometricRepresentationItem, IfcFillStyleSelect, IInstance
	{
		/// <summary>
		/// Kept as an untyped object, so the getter returns whatever was stored, with no conversion
		/// or validation.
		/// </summary>
		public object StartOfNextHatchLine
		{
			get { return Attributes["StartOfNextHatchLine"]; }
			set { SetAttribute("StartOfNextHatchLine", value); }
		}
	
		public IfcPlaneAngleMeasure HatchLineAngle
		{
			// Unboxes to double? before the conversion, so a stored value boxed as float, int or
			// any other type throws InvalidCastException; only a boxed double or null gets
			// through.
			get { return (IfcPlaneAngleMeasure)(double?)(Attributes["HatchLineAngle"]); }
			set { SetAttribute("HatchLineAngle", (double?)value); }
		}

		private IfcCurveStyle refHatchLineAppearance;
	
		public IfcCurveStyle HatchLineAppearance
		{
			get
			{
				// The null check comes after EnsureLoaded, and this field is otherwise set only by
				// the setter below or by LoadValues.
				EnsureLoaded();

				if (refHatchLineAppearance == null)
					return null;

				return ObjectStore.Get<IfcCurveStyle>(refHatchLineAppearance);
			}
			
			set 
			{
				// The store is updated before the cached field, so if this call throws, the field
				// keeps its previous reference.
				ObjectStore.SetInstanceAttribute<IfcCurveStyle>(this, "HatchLineAppearance", value);
				refHatchLineAppearance = value;
			}
		}

		private IfcCartesianPoint refPointOfReferenceHatchLine;
	
		public IfcCartesianPoint PointOfReferenceHatchLine
		{
			get
			{
				EnsureLoaded();

				if (refPointOfReferenceHatchLine == null)
					return null;

				return ObjectStore.Get<IfcCartesianPoint>(refPointOfReferenceHatchLine);
			}
			
			set 
			{
				ObjectStore.SetInstanceAttribute<IfcCartesianPoint>(this, "PointOfReferenceHatchLine", value);
				refPointOfReferenceHatchLine = value;
			}
		}

		private IfcCartesianPoint refPatternStart;
	
		public IfcCartesianPoint PatternStart
		{
			get
			{
				EnsureLoaded();

				if (refPatternStart == null)
					return null;

				return ObjectStore.Get<IfcCartesianPoint>(refPatternStart);
			}
			
			set 
			{
				ObjectStore.SetInstanceAttribute<IfcCartesianPoint>(this, "PatternStart", value);
				refPatternStart = value;
			}
		}

        protected override void LoadValues(System.Data.DataRow row)
        {
            base.LoadValues(row);

            System.Data.DataColumnCollection cols = row.Table.Columns;
		
			// A missing column or a database null leaves the cached field as it was rather than
			// clearing it.
			if (cols.Contains("HatchLineAppearance"))
			{
				var value = row.Field<long?>("HatchLineAppearance");
				if (value != null)
					refHatchLineAppearance = ObjectStore.Get<IfcCurveStyle>((long) value, false);
			}
		
			if (cols.Contains("PointOfReferenceHatchLine"))
			{
				var value = row.Field<long?>("PointOfReferenceHatchLine");
				if (value != null)
					refPointOfReferenceHatchLine = ObjectStore.Get<IfcCartesianPoint>((long) value, false);
			}
		
			if (cols.Contains("PatternStart"))
			{
				var value = row.Field<long?>("PatternStart");
				if (value != null)
					refPatternStart = ObjectStore.Get<IfcCartesianPoint>((long) value, false);
			}
        }
	}
}
