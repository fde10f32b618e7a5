/*
 * Lists the B-spline surface forms, from conical to toroidal, with UNSPECIFIED for any other.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBSplineSurfaceForm
    {
        CONICAL_SURF, CYLINDRICAL_SURF, GENERALISED_CONE, PLANE_SURF, QUADRIC_SURF, RULED_SURF, SPHERICAL_SURF, SURF_OF_LINEAR_EXTRUSION, SURF_OF_REVOLUTION, TOROIDAL_SURF, UNSPECIFIED
    }
}
