/*
 * Gives a distribution chamber element an optional PredefinedType held in the inherited Attributes
 * store. It is read back from either its name text or a boxed enum.
 */
using System;
using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionChamberElement
	 SUBTYPE OF (IfcDistributionFlowElement);
	  PredefinedType : OPTIONAL IfcDistributionChamberElementTypeEnum;
	END_ENTITY;
	*/	

	public class IfcDistributionChamberElement : IfcDistributionFlowElement  {
		public IfcDistributionChamberElementTypeEnum? PredefinedType {
			get {
				object value = Attributes["PredefinedType"];
				string sValue = value as string;
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDistributionChamberElementTypeEnum), sValue)) 
					return (IfcDistributionChamberElementTypeEnum)Enum.Parse(typeof(IfcDistributionChamberElementTypeEnum),(string) Attributes["PredefinedType"]);
				// A value written through the setter arrives boxed as the enum itself, because
				// boxing a nullable that has a value yields the underlying enum. An empty nullable
				// boxes to null and falls through to the null return.
				if (value is IfcDistributionChamberElementTypeEnum) return (IfcDistributionChamberElementTypeEnum)value;
				return null;
			}
			set {
				 SetAttribute("PredefinedType", value);
			}
		}
	}
	
}
