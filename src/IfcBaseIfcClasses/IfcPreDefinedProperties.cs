/*
 * Empty abstract subtype of IfcPropertyAbstraction; it adds no state or behaviour.
 */
namespace Ifc.Base.IfcClasses
{
	public abstract class IfcPreDefinedProperties : IfcPropertyAbstraction
	{
	}
	// IFCPREDEFINEDPROPERTIES

}
