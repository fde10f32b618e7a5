/*
 * Required PredefinedType for distribution board types. Reading decodes text or typed values, and
 * returns a fixed default instead of null.
 */
using System;
using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionBoardType
	 SUBTYPE OF (IfcFlowControllerType);
	  PredefinedType : IfcDistributionBoardTypeEnum;
	END_ENTITY;
	*/	

	public class IfcDistributionBoardType : IfcFlowControllerType  {
		public IfcDistributionBoardTypeEnum PredefinedType {
			get {
				object value = Attributes["PredefinedType"];
				string sValue = value as string;
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDistributionBoardTypeEnum), sValue)) 
					return (IfcDistributionBoardTypeEnum)Enum.Parse(typeof(IfcDistributionBoardTypeEnum),(string) Attributes["PredefinedType"]);
				if (value is IfcDistributionBoardTypeEnum) return (IfcDistributionBoardTypeEnum)value;
				// Reached for absent, empty or unrecognised stored values. A caller therefore
				// cannot tell a stored CONSUMERUNIT from a missing value.
				return IfcDistributionBoardTypeEnum.CONSUMERUNIT;
			}
			set {
				 SetAttribute("PredefinedType", value);
			}
		}
	}
	
}
