/*
 * Exposes a medical device type's predefined type. A string that exactly matches an enum member
 * name is parsed, a stored enum value is returned as is, and any other value falls back to
 * AIRSTATION.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMedicalDeviceType : IfcFlowTerminalType
	{
			
		public IfcMedicalDeviceTypeEnum PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMedicalDeviceTypeEnum), Attributes["PredefinedType"])) return (IfcMedicalDeviceTypeEnum)Enum.Parse(typeof(IfcMedicalDeviceTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMedicalDeviceTypeEnum) return (IfcMedicalDeviceTypeEnum)Attributes["PredefinedType"]; return IfcMedicalDeviceTypeEnum.AIRSTATION; } set { SetAttribute("PredefinedType", value); } }
	}
}
