/*
 * Holds a block's three edge lengths as doubles in Attributes, one entry per axis, with no check
 * between them.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBlock : IfcCsgPrimitive3D 
    {
        public IfcPositiveLengthMeasure XLength
        {
            get
            {
                // Each length unboxes to double?, so a boxed int or float stored under the key
                // throws InvalidCastException rather than being converted.
                return (IfcPositiveLengthMeasure)(double?)Attributes["XLength"];
            }
            set
            {
                SetAttribute("XLength", (double?)value);
            }
        }

        public IfcPositiveLengthMeasure YLength
        {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["YLength"];
            }
            set
            {
                SetAttribute("YLength", (double?)value);
            }
        }

        public IfcPositiveLengthMeasure ZLength
        {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["ZLength"];
            }
            set
            {
                SetAttribute("ZLength", (double?)value);
            }
        }
    }
}
