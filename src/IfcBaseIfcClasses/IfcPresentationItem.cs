/*
 * Empty abstract subtype of Instance; IfcPreDefinedItem and its subtypes derive from it.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcPresentationItem : Instance
	{
	}
	// IFCPRESENTATIONITEM

}
