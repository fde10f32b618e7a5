/*
 * Abstract base for curves, usable as a geometric set select.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcCurve : Ifc.Base.IfcClasses.IfcGeometricRepresentationItem, Ifc.Base.IfcClasses.IfcGeometricSetSelect, ISelectClass, IInstance
	{
		protected IfcCurve()
		{
		}
	}
}
