/*
 * Declares a concrete flow element subtype that adds nothing to its base.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcFlowMovingDevice : IfcDistributionFlowElement
	{
	}
}
