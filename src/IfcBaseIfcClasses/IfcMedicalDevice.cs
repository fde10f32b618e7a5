/*
 * Exposes a medical device's optional predefined type from Attributes. It is either parsed from a
 * string that exactly names an enum member or taken as a stored enum value, and it is null for
 * anything else.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMedicalDevice : IfcFlowTerminal
	{
			
		public IfcMedicalDeviceTypeEnum? PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMedicalDeviceTypeEnum), Attributes["PredefinedType"])) return (IfcMedicalDeviceTypeEnum)Enum.Parse(typeof(IfcMedicalDeviceTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMedicalDeviceTypeEnum) return (IfcMedicalDeviceTypeEnum)Attributes["PredefinedType"]; return null; } set { SetAttribute("PredefinedType", value); } }
	}
}
