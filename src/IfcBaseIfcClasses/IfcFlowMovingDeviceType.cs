/*
 * Declares an abstract element type with no members; it exists only to be subclassed.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcFlowMovingDeviceType : IfcDistributionFlowElementType
	{
	}
}
