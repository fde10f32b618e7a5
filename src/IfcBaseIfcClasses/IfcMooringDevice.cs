/*
 * Exposes a mooring device's optional predefined type, parsed from a string that exactly names an
 * enum member or taken from a stored enum value, and null in every other case.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMooringDevice : IfcBuiltElement
	{
			
		public IfcMooringDeviceTypeEnum? PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMooringDeviceTypeEnum), Attributes["PredefinedType"])) return (IfcMooringDeviceTypeEnum)Enum.Parse(typeof(IfcMooringDeviceTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMooringDeviceTypeEnum) return (IfcMooringDeviceTypeEnum)Attributes["PredefinedType"]; return null; } set { SetAttribute("PredefinedType", value); } }
	}
}
