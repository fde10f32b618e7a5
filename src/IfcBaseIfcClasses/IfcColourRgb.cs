using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// An implementation of a Red-Green-Blue (RGB) colour specification. The values for red, green, and blue light emission are given as percentage intensities.
    /// Remarks
    /// Attributes:
    /// KEY [1:1] Red : The percentage intensity of the color red.
    /// KEY [1:1] Green : The percentage intensity of the color green.
    /// KEY [1:1] Blue : The percentage intensity of the color blue.
    ///  
    /// The percentage intensity values used for the definition of the colour components are normalized to the range 0.0 .. 1.0 with 0.0 being the lowest and 1.0 the highest possible value.
    /// </summary>
    public class IfcColourRgb : IfcColourSpecification, IfcColourOrFactor, ISelectBoth
    {
        /// <value>Attribute Type: IfcNormalisedRatioMeasure</value>
        public IfcNormalisedRatioMeasure Red
        {
            // The type suggests a range of 0.0 to 1.0, but nothing here enforces it; the value is
            // stored as a nullable double.
            get { return (IfcNormalisedRatioMeasure)((double?)Attributes["Red"]); }
            // Each colour channel is saved as a separate nullable double.
            set { SetAttribute("Red", (double?)value); }
        }

        /// <value>Attribute Type: IfcNormalisedRatioMeasure</value>
        public IfcNormalisedRatioMeasure Green
        {
            get { return (IfcNormalisedRatioMeasure)((double?)Attributes["Green"]); }
            set { SetAttribute("Green", (double?)value); }
        }

        /// <value>Attribute Type: IfcNormalisedRatioMeasure</value>
        public IfcNormalisedRatioMeasure Blue
        {
            get { return (IfcNormalisedRatioMeasure)((double?)Attributes["Blue"]); }
            set { SetAttribute("Blue", (double?)value); }
        }

    }

}
