/*
 * Declares an abstract element type that adds no members and cannot be instantiated directly.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcFlowSegmentType : IfcDistributionFlowElementType
	{
	}
}
