/*
 * Exposes a member's optional predefined type from Attributes, parsing an exactly matching name
 * string or passing a stored enum value through, and returning null otherwise.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMember : IfcBuiltElement
	{
			
		public IfcMemberTypeEnum? PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMemberTypeEnum), Attributes["PredefinedType"])) return (IfcMemberTypeEnum)Enum.Parse(typeof(IfcMemberTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMemberTypeEnum) return (IfcMemberTypeEnum)Attributes["PredefinedType"]; return null; } set { SetAttribute("PredefinedType", value); } }
	}
}
