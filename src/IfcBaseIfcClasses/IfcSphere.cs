/*
 * A sphere primitive whose radius is stored as a nullable double in Attributes.
 */
using System.Data.Common;

namespace Ifc.Base.IfcClasses {
	public class IfcSphere : IfcCsgPrimitive3D {
		public IfcPositiveLengthMeasure Radius { get => (IfcPositiveLengthMeasure)(double?)(Attributes[@"Radius"]); set => SetAttribute(@"Radius", (double?)value); }
	}
}
