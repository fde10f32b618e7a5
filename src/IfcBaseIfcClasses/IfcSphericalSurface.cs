/*
 * A spherical surface whose radius is kept in Attributes as a nullable double.
 */
using System.Data.Common;

namespace Ifc.Base.IfcClasses {
	public class IfcSphericalSurface : IfcElementarySurface {
		public IfcPositiveLengthMeasure Radius { get => (IfcPositiveLengthMeasure)(double?)(Attributes[@"Radius"]); set => SetAttribute(@"Radius", (double?)value); }
	}
}
