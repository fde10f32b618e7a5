/*
 * Positioning element subtype adding no members to its base class.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcLinearPositioningElement : IfcPositioningElement
	{
	}
}
