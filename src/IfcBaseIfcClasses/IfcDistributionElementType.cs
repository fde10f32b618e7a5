using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionElementType
	 SUBTYPE OF (IfcElementType);
	END_ENTITY;
	*/	
	
	public class IfcDistributionElementType : IfcElementType  {
	}
	
}
