/*
 * Makes predefined items usable wherever IfcTextFontSelect is accepted; adds no members.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcPreDefinedTextFont : IfcPreDefinedItem, IfcTextFontSelect
	{
	}
	// IFCPREDEFINEDTEXTFONT

}
