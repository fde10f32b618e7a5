/*
 * Declares a surface-curve subclass that adds no attributes or methods of its own.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcIntersectionCurve : IfcSurfaceCurve
	{
		#region Methods
		#endregion
	}
}
