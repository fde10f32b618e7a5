/*
 * Declares a concrete element type subclass with no members of its own.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcFurnishingElementType : IfcElementType
	{
	}
}
