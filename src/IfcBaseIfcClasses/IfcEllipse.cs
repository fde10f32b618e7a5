/*
 * Ellipse conic with two semi-axis lengths stored as nullable doubles and exposed as
 * IfcPositiveLengthMeasure.
 */
namespace Ifc.Base.IfcClasses {
    public class IfcEllipse : IfcConic {
        public IfcPositiveLengthMeasure SemiAxis1
        {
            // A stored value that is not a double makes the double? cast throw
            // InvalidCastException.
            get {  return (IfcPositiveLengthMeasure) (double?)Attributes["SemiAxis1"]; }
            set { SetAttribute<double?>("SemiAxis1", (double?) value); }
        }
        public IfcPositiveLengthMeasure SemiAxis2
        {
            get {  return (IfcPositiveLengthMeasure) (double?)Attributes["SemiAxis2"]; }
            set { SetAttribute<double?>("SemiAxis2", (double?) value); }
        }
    }
}
