/*
 * Holds a rectangle profile's XDim and YDim in the inherited attribute map as nullable doubles,
 * which are converted to positive-length measures on read.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcRectangleProfileDef : IfcParameterizedProfileDef
    {
        public IfcPositiveLengthMeasure XDim {
            get
            {
                // The double? unboxing accepts only a boxed double or null, and any other stored
                // numeric type throws.
                return (IfcPositiveLengthMeasure)(double?)Attributes["XDim"];
            }
            set
            {
                this.SetAttribute<double?>("XDim", (double?)value);
            }
        }
        public IfcPositiveLengthMeasure YDim {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["YDim"];
            }
            set
            {
                this.SetAttribute<double?>("YDim", (double?)value);
            }
        }
    }
}
