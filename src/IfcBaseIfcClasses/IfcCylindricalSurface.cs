/*
 * Adds a radius to an elementary surface, stored as a nullable double.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcCylindricalSurface : Ifc.Base.IfcClasses.IfcElementarySurface
	{

		public IfcPositiveLengthMeasure Radius
		{
			get { return (IfcPositiveLengthMeasure)((double?)Attributes["Radius"]); }
			set { SetAttribute("Radius", (double?)value); }
		}

	}
}
