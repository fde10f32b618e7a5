/*
 * Loop type adding no members to the inherited topological item.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcLoop : IfcTopologicalRepresentationItem
	{
	}
}
