/*
 * Exposes the appliance's optional predefined type from Attributes. A non-empty string is parsed
 * only if it exactly names an enum member, an enum value written by the setter is returned as is,
 * and anything else gives null.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMobileTelecommunicationsAppliance : IfcFlowTerminal
	{
			
		public IfcMobileTelecommunicationsApplianceTypeEnum? PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMobileTelecommunicationsApplianceTypeEnum), Attributes["PredefinedType"])) return (IfcMobileTelecommunicationsApplianceTypeEnum)Enum.Parse(typeof(IfcMobileTelecommunicationsApplianceTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMobileTelecommunicationsApplianceTypeEnum) return (IfcMobileTelecommunicationsApplianceTypeEnum)Attributes["PredefinedType"]; return null; } set { SetAttribute("PredefinedType", value); } }
	}
}
