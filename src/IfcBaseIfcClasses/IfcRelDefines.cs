/*
 * Abstract relationship type with no members of its own, extending IfcRelationship.
 */
namespace Ifc.Base.IfcClasses
{
public abstract class IfcRelDefines : IfcRelationship
{
}
}
