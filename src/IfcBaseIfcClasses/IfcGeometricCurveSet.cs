/*
 * Declares a concrete geometric set subtype that adds no members of its own.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcGeometricCurveSet : IfcGeometricSet
	{
	}
}
