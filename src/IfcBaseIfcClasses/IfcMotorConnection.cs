/*
 * Exposes a motor connection's optional predefined type. A string is parsed only when it exactly
 * names a member, case included, a stored enum value is returned directly, and otherwise the
 * result is null.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMotorConnection : IfcEnergyConversionDevice
	{
			
		public IfcMotorConnectionTypeEnum? PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMotorConnectionTypeEnum), Attributes["PredefinedType"])) return (IfcMotorConnectionTypeEnum)Enum.Parse(typeof(IfcMotorConnectionTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMotorConnectionTypeEnum) return (IfcMotorConnectionTypeEnum)Attributes["PredefinedType"]; return null; } set { SetAttribute("PredefinedType", value); } }
	}
}
