using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Profile definition of a circle, used for tubular profile types, defined by the profile type name (inherited from IfcProfileDef), an optional placement (inherited from IfcParameterisedProfileDef), and the radius, by two path curves. The location of the centre point of the tube profile is defined by the placement attribute of its super type IfcParameterisedProfileDef (if this attribute is not provided, the local placement is set to the identity position).
    /// </summary>
    public class IfcCircleHollowProfileDef : IfcCircleProfileDef
    {
        /// <summary>
        /// >> IfcProfileDef.ProfileType
        ///  >> IfcProfileDef.ProfileName
        ///  >> IfcParameterizedProfileDef.Position
        ///  >> IfcCircleProfileDef.Radius
        ///  >> WallThickness
        /// </summary>
        public IfcPositiveLengthMeasure WallThickness
        {
            // Read the same way as Radius, which this class inherits. Nothing here checks that the
            // wall thickness is smaller than the radius.
            get { return (IfcPositiveLengthMeasure)((double?)Attributes["WallThickness"]); }
            set { SetAttribute("WallThickness", (double?)value); }
        }

    }

}
