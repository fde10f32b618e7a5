using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionCircuit
	 SUBTYPE OF (IfcDistributionSystem);
	END_ENTITY;
	*/	

	public class IfcDistributionCircuit : IfcDistributionSystem  {
	}
	
}
