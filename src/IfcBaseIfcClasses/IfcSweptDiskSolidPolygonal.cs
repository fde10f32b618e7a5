/*
 * Adds a FilletRadius, stored as a nullable double and converted to IfcNonNegativeLengthMeasure,
 * to the swept disk solid.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcSweptDiskSolidPolygonal : IfcSweptDiskSolid
	{
		public  IfcNonNegativeLengthMeasure FilletRadius
		{
			get { return (IfcNonNegativeLengthMeasure)(System.Nullable<double>)Attributes["FilletRadius"]; }
			set { SetAttribute("FilletRadius", (System.Nullable<double>)value); }
		}
	}
}
