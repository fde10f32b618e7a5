
/*
 * Declares the project library as an IfcContext subtype that adds no members.
 */
namespace Ifc.Base.IfcClasses 
{	
	public class IfcProjectLibrary : IfcContext // ENTITY
	{
	}


}
