using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionControlElementType
	 SUBTYPE OF (IfcDistributionElementType);
	END_ENTITY;
	*/	
	
	public abstract class IfcDistributionControlElementType : IfcDistributionElementType  {
	}
	
}
