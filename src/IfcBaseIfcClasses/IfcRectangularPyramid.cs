/*
 * Stores a rectangular pyramid's base lengths and height in the inherited attribute map. Each one
 * is written as a nullable double and returned as a positive-length measure.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcRectangularPyramid : IfcCsgPrimitive3D
    {
        public IfcPositiveLengthMeasure XLength {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["XLength"];
            }
            set
            {
                this.SetAttribute<double?>("XLength", (double?)value);
            }
        }
        public IfcPositiveLengthMeasure YLength {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["YLength"];
            }
            set
            {
                this.SetAttribute<double?>("YLength", (double?)value);
            }
        }
        public IfcPositiveLengthMeasure Height {
            get
            {
                // Height follows the same unboxing rule as the base lengths: a stored boxed double
                // or null only.
                return (IfcPositiveLengthMeasure)(double?)Attributes["Height"];
            }
            set
            {
                this.SetAttribute<double?>("Height", (double?)value);
            }
        }
    }
}
