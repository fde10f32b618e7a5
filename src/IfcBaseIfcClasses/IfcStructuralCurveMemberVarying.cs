/*
 * Declares a curve member subtype that adds nothing to its base class.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralCurveMemberVarying : IfcStructuralCurveMember
	{
	}
}
