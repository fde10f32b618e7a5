/*
 * Derived profile definition subtype that adds no members of its own.
 */
namespace Ifc.Base.IfcClasses
{   
	public class IfcMirroredProfileDef : IfcDerivedProfileDef
	{
	}
}
