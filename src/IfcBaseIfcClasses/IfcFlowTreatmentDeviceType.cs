/*
 * Declares an abstract element type with no members, serving only as a base class.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcFlowTreatmentDeviceType : IfcDistributionFlowElementType
	{
	}
}
