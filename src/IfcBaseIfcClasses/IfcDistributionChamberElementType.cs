/*
 * Required PredefinedType for distribution chamber element types, kept in the inherited Attributes
 * store. The getter tries name text first, then a typed enum, then a fixed default.
 */
using System;
using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionChamberElementType
	 SUBTYPE OF (IfcDistributionFlowElementType);
	  PredefinedType : IfcDistributionChamberElementTypeEnum;
	END_ENTITY;
	*/	

	public class IfcDistributionChamberElementType : IfcDistributionFlowElementType  {
		public IfcDistributionChamberElementTypeEnum PredefinedType {
			get {
				object value = Attributes["PredefinedType"];
				string sValue = value as string;
				// Empty text is ruled out before the name lookup. Enum.Parse then succeeds because
				// IsDefined has already matched an exact member name.
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDistributionChamberElementTypeEnum), sValue)) 
					return (IfcDistributionChamberElementTypeEnum)Enum.Parse(typeof(IfcDistributionChamberElementTypeEnum),(string) Attributes["PredefinedType"]);
				if (value is IfcDistributionChamberElementTypeEnum) return (IfcDistributionChamberElementTypeEnum)value;
				// FORMEDDUCT is returned whenever nothing usable is stored.
				return IfcDistributionChamberElementTypeEnum.FORMEDDUCT;
			}
			set {
				 SetAttribute("PredefinedType", value);
			}
		}
	}
	
}
