/*
 * Deep foundation type that adds no members to its base type.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcDeepFoundationType : Ifc.Base.IfcClasses.IfcBuiltElementType
	{
	}
}
