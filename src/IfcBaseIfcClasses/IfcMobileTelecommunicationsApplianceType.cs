/*
 * Exposes the appliance type's predefined type, parsing an exact member-name string or passing a
 * stored enum value through. Unset, empty or unmatched values all read back as ACCESSPOINT, so the
 * default cannot be told apart from an explicit setting.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMobileTelecommunicationsApplianceType : IfcFlowTerminalType
	{
			
		public IfcMobileTelecommunicationsApplianceTypeEnum PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMobileTelecommunicationsApplianceTypeEnum), Attributes["PredefinedType"])) return (IfcMobileTelecommunicationsApplianceTypeEnum)Enum.Parse(typeof(IfcMobileTelecommunicationsApplianceTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMobileTelecommunicationsApplianceTypeEnum) return (IfcMobileTelecommunicationsApplianceTypeEnum)Attributes["PredefinedType"]; return IfcMobileTelecommunicationsApplianceTypeEnum.ACCESSPOINT; } set { SetAttribute("PredefinedType", value); } }
	}
}
