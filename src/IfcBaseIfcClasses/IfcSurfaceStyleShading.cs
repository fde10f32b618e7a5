/*
 * Shading part of a surface style. Transparency lives in the attribute store as a nullable double.
 * SurfaceColour is a cached colour reference that LoadValues fills from the SurfaceColour column
 * and that each read resolves through ObjectStore after EnsureLoaded.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcSurfaceStyleShading : IfcPresentationItem, IfcSurfaceStyleElementSelect
	{
		private IfcColourRgb refSurfaceColour;

		public  IfcNormalisedRatioMeasure Transparency
		{
			// Unboxing to double? accepts null or a boxed double; any other boxed numeric type
			// throws InvalidCastException.
			get { return (IfcNormalisedRatioMeasure)(System.Nullable<double>)Attributes["Transparency"]; }
			set { SetAttribute("Transparency", (System.Nullable<double>)value); }
		}
		public  IfcColourRgb SurfaceColour
		{
			get
			{
				EnsureLoaded();
				if (refSurfaceColour == null)
					return null;
				return ObjectStore.Get<IfcColourRgb>(refSurfaceColour);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcColourRgb>(this, "SurfaceColour", value);
				refSurfaceColour = value;
			}
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			System.Nullable<long> SurfaceColour_ID = null;
			if (columns.Contains("SurfaceColour"))
				SurfaceColour_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("SurfaceColour");
			if (SurfaceColour_ID.HasValue)
				refSurfaceColour = ObjectStore.Get<IfcColourRgb>(SurfaceColour_ID.Value, false, null);
		}
	}
}
