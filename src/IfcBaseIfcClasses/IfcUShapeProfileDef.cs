/*
 * Reads and writes the seven dimensions of a U shape profile. Each is stored as a nullable double
 * attribute and converted to its measure type when read.
 */
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public class IfcUShapeProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// Each getter unboxes the stored object as double?, so the attribute must hold a boxed
        /// double or null; the measure type's conversion then gives the result.
        /// </summary>
        public IfcPositiveLengthMeasure Depth { get { return (IfcPositiveLengthMeasure)(double?)Attributes["Depth"]; } set { SetAttribute("Depth", (double?)value); } }

        public IfcPositiveLengthMeasure FlangeWidth { get { return (IfcPositiveLengthMeasure)(double?)Attributes["FlangeWidth"]; } set { SetAttribute("FlangeWidth", (double?)value); } }

        public IfcPositiveLengthMeasure WebThickness { get { return (IfcPositiveLengthMeasure)(double?)Attributes["WebThickness"]; } set { SetAttribute("WebThickness", (double?)value); } }

        public IfcPositiveLengthMeasure FlangeThickness { get { return (IfcPositiveLengthMeasure)(double?)Attributes["FlangeThickness"]; } set { SetAttribute("FlangeThickness", (double?)value); } }

        public IfcNonNegativeLengthMeasure FilletRadius { get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["FilletRadius"]; } set { SetAttribute("FilletRadius", (double?)value); } }

        public IfcNonNegativeLengthMeasure EdgeRadius { get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["EdgeRadius"]; } set { SetAttribute("EdgeRadius", (double?)value); } }

        /// <summary>
        /// The slope is stored the same way as the lengths but converts to a plane angle measure.
        /// </summary>
        public IfcPlaneAngleMeasure FlangeSlope { get { return (IfcPlaneAngleMeasure)(double?)Attributes["FlangeSlope"]; } set { SetAttribute("FlangeSlope", (double?)value); } }
    }

}
