/*
 * Exposes a mooring device type's predefined type. Exact member-name strings are parsed, stored
 * enum values pass through, and any other value, such as an empty string, reads as BOLLARD.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMooringDeviceType : IfcBuiltElementType
	{
			
		public IfcMooringDeviceTypeEnum PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMooringDeviceTypeEnum), Attributes["PredefinedType"])) return (IfcMooringDeviceTypeEnum)Enum.Parse(typeof(IfcMooringDeviceTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMooringDeviceTypeEnum) return (IfcMooringDeviceTypeEnum)Attributes["PredefinedType"]; return IfcMooringDeviceTypeEnum.BOLLARD; } set { SetAttribute("PredefinedType", value); } }
	}
}
