/*
 * Concrete distribution flow element subclass that adds no members of its own.
 */
namespace Ifc.Base.IfcClasses {
    public class IfcEnergyConversionDevice : IfcDistributionFlowElement {
    }
}
