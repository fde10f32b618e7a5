/*
 * Reads and writes the four dimensions of a trapezium profile, each held in the attribute store as
 * a nullable double.
 */
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public class IfcTrapeziumProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// The stored object is unboxed to double? before conversion, so it must be a boxed double
        /// or null; a boxed int, for example, would throw InvalidCastException.
        /// </summary>
        public IfcPositiveLengthMeasure BottomXDim { get { return (IfcPositiveLengthMeasure)(double?)Attributes["BottomXDim"]; } set { SetAttribute("BottomXDim", (double?)value); } }

        public IfcPositiveLengthMeasure TopXDim { get { return (IfcPositiveLengthMeasure)(double?)Attributes["TopXDim"]; } set { SetAttribute("TopXDim", (double?)value); } }

        public IfcPositiveLengthMeasure YDim { get { return (IfcPositiveLengthMeasure)(double?)Attributes["YDim"]; } set { SetAttribute("YDim", (double?)value); } }

        public IfcLengthMeasure TopXOffset { get { return (IfcLengthMeasure)(double?)Attributes["TopXOffset"]; } set { SetAttribute("TopXOffset", (double?)value); } }
    }

}
