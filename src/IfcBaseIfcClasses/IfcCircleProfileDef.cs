using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// Profile definition of a circle, defined by the profile type name (inherited from IfcProfileDef), an optional placement (inherited from IfcParameterisedProfileDef), and the radius.
    /// </para>
    /// <para>
    /// IfcCircleProfileDef is used for the parameterisation of the circular shapes in profile definition used for extrusion. A profile is by definition a 2D element, the location is given in reference to the establised local coordinate system of the objectified context. If no placement of the profile is explicitly defined, the local coordinate system of the associated context (IfcObjectPlacement) has to be applied.
    /// </para>
    /// <para> Figure xyz
    /// </para>
    /// <para>
    /// Often the profile definition is also related to other 2D or 3D elements, which "immediately" provide the navigation or coordinate system information. Even if the relation stays between two profiles; as for example along the sweeping an IfcSectionedSolidHorizontal and its sections. The point of reference, the placement coordinate system is determined by the higher level 2D or 3D elements,
    /// </para>
    /// Attribute definitions
    /// <dl>
    /// <dt>Radius</dt>
    /// <dd>
    /// <p>
    /// Attribute Definition: The radius of the circle.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCircleProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>Attribute Definition: The radius of the circle.
        /// </summary>
        /// <value>Attribute Type: IfcPositiveLengthMeasure</value>
        public IfcPositiveLengthMeasure Radius
        {
            // An unset radius is read as a null double before the conversion to a measure.
            get { return (IfcPositiveLengthMeasure)((double?)Attributes["Radius"]); }
            // Saved as a nullable double. Nothing here checks that the value is positive.
            set { SetAttribute("Radius", (double?)value); }
        }

    }

}
