using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionFlowElementType
	 SUBTYPE OF (IfcDistributionElementType);
	END_ENTITY;
	*/	
	
	public abstract class IfcDistributionFlowElementType : IfcDistributionElementType  {
	}
	
}
