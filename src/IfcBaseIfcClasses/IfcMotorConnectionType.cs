/*
 * Exposes a motor connection type's predefined type. Exact member-name strings are parsed and
 * stored enum values returned, while unset or unmatched values fall back to BELTDRIVE rather than
 * null.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMotorConnectionType : IfcEnergyConversionDeviceType
	{
			
		public IfcMotorConnectionTypeEnum PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMotorConnectionTypeEnum), Attributes["PredefinedType"])) return (IfcMotorConnectionTypeEnum)Enum.Parse(typeof(IfcMotorConnectionTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMotorConnectionTypeEnum) return (IfcMotorConnectionTypeEnum)Attributes["PredefinedType"]; return IfcMotorConnectionTypeEnum.BELTDRIVE; } set { SetAttribute("PredefinedType", value); } }
	}
}
