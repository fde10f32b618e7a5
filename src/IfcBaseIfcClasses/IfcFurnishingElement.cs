/*
 * Declares a concrete element subtype that adds no members beyond its base.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcFurnishingElement : IfcElement
	{
	}
}
