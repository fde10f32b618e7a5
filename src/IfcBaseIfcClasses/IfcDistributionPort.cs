/*
 * Describes a distribution port through three optional enum attributes: flow direction, predefined
 * type and system type. Each is held under its own key in the inherited Attributes store. Every
 * getter follows the same order: non-empty text naming a defined member is parsed, a boxed enum is
 * returned as is, and anything else yields null.
 */
using System;
using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionPort
	 SUBTYPE OF (IfcPort);
	  FlowDirection : OPTIONAL IfcFlowDirectionEnum;
	  PredefinedType : OPTIONAL  IfcDistributionPortTypeEnum;
	  SystemType : OPTIONAL  IfcDistributionSystemEnum;
	END_ENTITY;
	*/	

	public class IfcDistributionPort : IfcPort  {
		public IfcFlowDirectionEnum? FlowDirection {
			get {
				object value = Attributes["FlowDirection"];
				string sValue = value as string;
				// Names are matched case-sensitively and by member name only. Text such as a
				// lower-case variant or a number falls through to the type check and then to null.
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcFlowDirectionEnum), sValue)) 
					return (IfcFlowDirectionEnum)Enum.Parse(typeof(IfcFlowDirectionEnum),(string) Attributes["FlowDirection"]);
				if (value is IfcFlowDirectionEnum) return (IfcFlowDirectionEnum)value;
				return null;
			}
			set {
				 // The nullable is passed on without conversion, so the getter must handle a boxed
				 // enum as well as text.
				 SetAttribute("FlowDirection", value);
			}
		}
		public IfcDistributionPortTypeEnum? PredefinedType {
			get {
				object value = Attributes["PredefinedType"];
				string sValue = value as string;
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDistributionPortTypeEnum), sValue)) 
					return (IfcDistributionPortTypeEnum)Enum.Parse(typeof(IfcDistributionPortTypeEnum),(string) Attributes["PredefinedType"]);
				if (value is IfcDistributionPortTypeEnum) return (IfcDistributionPortTypeEnum)value;
				return null;
			}
			set {
				 SetAttribute("PredefinedType", value);
			}
		}
		public IfcDistributionSystemEnum? SystemType {
			get {
				object value = Attributes["SystemType"];
				string sValue = value as string;
				// SystemType uses the same enum as IfcDistributionSystem.PredefinedType, so a port
				// and a system can be compared directly.
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDistributionSystemEnum), sValue)) 
					return (IfcDistributionSystemEnum)Enum.Parse(typeof(IfcDistributionSystemEnum),(string) Attributes["SystemType"]);
				if (value is IfcDistributionSystemEnum) return (IfcDistributionSystemEnum)value;
				return null;
			}
			set {
				 SetAttribute("SystemType", value);
			}
		}
	}
	
}
