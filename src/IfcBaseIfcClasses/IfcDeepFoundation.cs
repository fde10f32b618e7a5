/*
 * Deep foundation element that adds no members to the built element base.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcDeepFoundation : Ifc.Base.IfcClasses.IfcBuiltElement
	{
	}
}
