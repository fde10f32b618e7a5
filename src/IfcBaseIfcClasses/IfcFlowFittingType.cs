/*
 * Declares an abstract element type that only groups its subclasses and adds no members.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcFlowFittingType : IfcDistributionFlowElementType
	{
	}
}
