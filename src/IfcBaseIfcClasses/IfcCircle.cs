using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// A curve of a full circle, defined by the two attributes of a conic, the radius, placed in a right handed Cartesian 2D or 3D coordinate system.
    /// </para>
    /// <para> Figure 1 Parameterisation of a circle
    /// </para>
    /// <para>
    /// IfcCircle represents the circle in a 2-,3D right-handed Cartesian coordinate system (the IfcAxis2Placement2D or 3D). The Radius is given relative to a 2D reference system which linear location is determined by the location point (defined through IfcCartesianPoint) and the two unit vectors (being normal lying in the 2D plane) forming a 2D oriented placement (or the x-axis in case of a 1D placement). They define the radial alignment - the parameter angle t - of the circle. The Radius value is the same in all directions.
    /// </para>
    /// <para>
    /// If used in a Cartesian 3D coordinate system the placement defines the linear location of the circle, the two unit vectors represent a normal to the plane in which the circle is located, the x-axis of the co-ordinate system. The circles also aligns with the angular orientation t. The Radius value is the same in all directions.
    /// </para>
    /// <para>
    /// The following sketch explain the co-parameterisation of a circle in a 3D coordinate system.
    /// </para>
    /// <para> Figure xyz:
    /// </para>
    /// The subtype IfcCircleProfileDef is used for profile definitions of tubular profile type.
    /// <dl>
    /// <dt>Radius</dt>
    /// <dd>
    /// <p>
    /// The radius of the circle.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCircle : IfcConic
    {
        /// <summary>The radius of the circle.
        /// </summary>
        /// <value>Attribute Type: IfcPositiveLengthMeasure</value>
        public IfcPositiveLengthMeasure Radius
        {
            // A stored null passes through the nullable cast to the measure conversion, which
            // decides what an unset radius becomes.
            get { return (IfcPositiveLengthMeasure)((double?)Attributes["Radius"]); }
            // Saved as a nullable double. Nothing here checks that the radius is positive.
            set { SetAttribute("Radius", (double?)value); }
        }

    }

}
