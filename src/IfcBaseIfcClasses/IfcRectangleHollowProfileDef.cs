/*
 * Extends the rectangle profile with a wall thickness and inner and outer fillet radii. Each one
 * is kept in the inherited attribute map as a nullable double and converted to its measure type
 * when read.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcRectangleHollowProfileDef : IfcRectangleProfileDef
    {
        public IfcPositiveLengthMeasure WallThickness {
            get
            {
                // The unboxing to double? succeeds only for a stored boxed double or null. A boxed
                // int or float here throws InvalidCastException.
                return (IfcPositiveLengthMeasure)(double?)Attributes["WallThickness"];
            }
            set
            {
                this.SetAttribute<double?>("WallThickness", (double?)value);
            }
        }
        public IfcNonNegativeLengthMeasure InnerFilletRadius {
            get
            {
                return (IfcNonNegativeLengthMeasure)(double?)Attributes["InnerFilletRadius"];
            }
            set
            {
                this.SetAttribute<double?>("InnerFilletRadius", (double?)value);
            }
        }
        public IfcNonNegativeLengthMeasure OuterFilletRadius {
            get
            {
                return (IfcNonNegativeLengthMeasure)(double?)Attributes["OuterFilletRadius"];
            }
            set
            {
                this.SetAttribute<double?>("OuterFilletRadius", (double?)value);
            }
        }
    }
}
