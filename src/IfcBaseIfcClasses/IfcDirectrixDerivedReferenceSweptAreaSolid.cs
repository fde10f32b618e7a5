/*
 * Adds no members to the fixed-reference swept area solid it extends.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcDirectrixDerivedReferenceSweptAreaSolid : Ifc.Base.IfcClasses.IfcFixedReferenceSweptAreaSolid
	{
	}
}
