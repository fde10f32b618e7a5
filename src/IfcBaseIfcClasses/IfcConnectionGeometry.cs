/*
 * Empty abstract Instance base for the curve, point, surface and volume connection geometries.
 */
namespace Ifc.Base.IfcClasses {
    public abstract class IfcConnectionGeometry : Instance
    {
    }
}
