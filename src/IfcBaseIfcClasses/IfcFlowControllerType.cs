/*
 * Declares an abstract element type with no members of its own; only subclasses can be
 * instantiated.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcFlowControllerType : IfcDistributionFlowElementType
	{
	}
}
