/*
 * Parameterised ellipse profile whose two semi-axis lengths live in Attributes as nullable
 * doubles.
 */
namespace Ifc.Base.IfcClasses {
    public class IfcEllipseProfileDef : IfcParameterizedProfileDef {
        public IfcPositiveLengthMeasure SemiAxis1
        {
            get {  return (IfcPositiveLengthMeasure) (double?)Attributes["SemiAxis1"]; }
            // Writes the double? form produced by the explicit conversion from
            // IfcPositiveLengthMeasure.
            set { SetAttribute<double?>("SemiAxis1", (double?) value); }
        }
        public IfcPositiveLengthMeasure SemiAxis2
        {
            get {  return (IfcPositiveLengthMeasure) (double?)Attributes["SemiAxis2"]; }
            set { SetAttribute<double?>("SemiAxis2", (double?) value); }
        }
    }
}
