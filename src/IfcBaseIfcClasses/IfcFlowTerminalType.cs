/*
 * Declares an abstract element type that adds no members to its base type.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcFlowTerminalType : IfcDistributionFlowElementType
	{
	}
}
