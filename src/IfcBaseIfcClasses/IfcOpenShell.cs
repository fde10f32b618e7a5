/*
 * Adds no members; it inherits connected face set behaviour and is typed as a shell.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcOpenShell : IfcConnectedFaceSet, IfcShell
	{
	}
}
