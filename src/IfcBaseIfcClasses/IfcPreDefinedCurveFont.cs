/*
 * Makes predefined items usable wherever IfcCurveStyleFontSelect is accepted; adds no members.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcPreDefinedCurveFont : IfcPreDefinedItem, IfcCurveStyleFontSelect
	{
	}
	// IFCPREDEFINEDCURVEFONT

}
