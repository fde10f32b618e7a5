/*
 * Maps the optional PredefinedType of a distribution board onto the inherited Attributes store. On
 * read it decodes either name text or a boxed enum value.
 */
using System;
using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionBoard
	 SUBTYPE OF (IfcFlowController);
	  PredefinedType : OPTIONAL IfcDistributionBoardTypeEnum;
	END_ENTITY;
	*/	

	public class IfcDistributionBoard : IfcFlowController  {
		public IfcDistributionBoardTypeEnum? PredefinedType {
			get {
				object value = Attributes["PredefinedType"];
				string sValue = value as string;
				// Enum.IsDefined with a string matches member names only. So stored text "1" fails
				// this check, is not a boxed enum either, and ends in null.
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDistributionBoardTypeEnum), sValue)) 
					return (IfcDistributionBoardTypeEnum)Enum.Parse(typeof(IfcDistributionBoardTypeEnum),(string) Attributes["PredefinedType"]);
				if (value is IfcDistributionBoardTypeEnum) return (IfcDistributionBoardTypeEnum)value;
				return null;
			}
			set {
				 SetAttribute("PredefinedType", value);
			}
		}
	}
	
}
