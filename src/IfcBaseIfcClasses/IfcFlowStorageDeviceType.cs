/*
 * Declares an abstract element type without members, usable only through derived classes.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcFlowStorageDeviceType : IfcDistributionFlowElementType
	{
	}
}
