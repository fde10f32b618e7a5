/*
 * Point connection geometry adding three offsets, each stored in Attributes as a nullable double
 * and converted to and from IfcLengthMeasure on every access.
 */
namespace Ifc.Base.IfcClasses {
    public class IfcConnectionPointEccentricity : IfcConnectionPointGeometry
    {
		#region Attributes

        /// <summary>
        /// Unlike the inherited references, these plain values skip EnsureLoaded and read
        /// Attributes directly.
        /// </summary>
        public IfcLengthMeasure EccentricityInX { get { return (IfcLengthMeasure)(double?)Attributes["EccentricityInX"]; } set { this.SetAttribute("EccentricityInX", (double?)value); } }

        public IfcLengthMeasure EccentricityInY { get { return (IfcLengthMeasure)(double?)Attributes["EccentricityInY"]; } set { this.SetAttribute("EccentricityInY", (double?)value); } }

        public IfcLengthMeasure EccentricityInZ { get { return (IfcLengthMeasure)(double?)Attributes["EccentricityInZ"]; } set { this.SetAttribute("EccentricityInZ", (double?)value); } }		

		#endregion
    }
}
