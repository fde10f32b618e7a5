/*
 * Makes predefined items usable wherever IfcColour is accepted; adds no members.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcPreDefinedColour : IfcPreDefinedItem, IfcColour
	{
	}
	// IFCPREDEFINEDCOLOUR

}
