/*
 * Exposes the five dimensions of a C-shaped profile as typed length measures. Each dimension is
 * stored as a nullable double under its own attribute name and converted on every get and set; the
 * first four use the positive length type and the fillet radius uses the non-negative one.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcCShapeProfileDef : IfcParameterizedProfileDef
    {
        #region Fields"
        #endregion

        public IfcPositiveLengthMeasure Depth
        {
            // The unboxing cast to double? comes first, so the stored object must be a boxed
            // double or null; any other type throws InvalidCastException before the conversion to
            // the measure type.
            get { return (IfcPositiveLengthMeasure)(double?)Attributes["Depth"]; }
            set { this.SetAttribute("Depth", (double?)value); }
        }

        public IfcPositiveLengthMeasure Width
        {
            get { return (IfcPositiveLengthMeasure)(double?)Attributes["Width"]; }
            set { this.SetAttribute("Width", (double?)value); }
        }

        public IfcPositiveLengthMeasure WallThickness
        {
            get { return (IfcPositiveLengthMeasure)(double?)Attributes["WallThickness"]; }
            set { this.SetAttribute("WallThickness", (double?)value); }
        }

        public IfcPositiveLengthMeasure Girth
        {
            get { return (IfcPositiveLengthMeasure)(double?)Attributes["Girth"]; }
            set { this.SetAttribute("Girth", (double?)value); }
        }

        public IfcNonNegativeLengthMeasure InternalFilletRadius
        {
            get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["InternalFilletRadius"]; }
            set { this.SetAttribute("InternalFilletRadius", (double?)value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
