using Ifc.Base.IfcDataTypes;
using Ifc.Base.IfcEnumerations;
using Ifc.Base.IfcEnums;
using Ifc.Base.IfcInstance;
using Ifc.Base.IfcInterfaces;
using Ifc.Base.IfcLinear;
using Ifc.Base.IfcListProperties;
using Ifc.Base.IfcSchemas;
using Ifc.Base.IfcSelects;

namespace Ifc.Base.IfcClasses 
{	
	/// <summary>
	/// Project library context with no attributes of its own; everything comes from IfcContext.
	/// </summary>
	public class IfcProjectLibrary : IfcContext // ENTITY
	{
	}


}
