/*
 * Exposes a member type's predefined type. Names that match exactly are parsed, stored enum values
 * pass through, and anything else, including an empty string, falls back to ARCH_SEGMENT.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMemberType : IfcBuiltElementType
	{
		public IfcMemberTypeEnum PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMemberTypeEnum), Attributes["PredefinedType"])) return (IfcMemberTypeEnum)Enum.Parse(typeof(IfcMemberTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMemberTypeEnum) return (IfcMemberTypeEnum)Attributes["PredefinedType"]; return IfcMemberTypeEnum.ARCH_SEGMENT; } set { SetAttribute("PredefinedType", value); } }
	}
}
