/*
 * Declares a linear action as a curve action with no members of its own.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralLinearAction : IfcStructuralCurveAction
	{
	}
}
