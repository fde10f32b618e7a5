
/*
 * Declares the project entity as an IfcContext with no members of its own.
 */
namespace Ifc.Base.IfcClasses 
{	
	public class IfcProject : IfcContext // ENTITY
	{
	}


}
