/*
 * Stair predefined type, parsed from a stored enum name or taken from a stored enum value, and
 * null otherwise.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcStair : IfcBuiltElement {
		public IfcStairTypeEnum? PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcStairTypeEnum),raw)) return (IfcStairTypeEnum)Enum.Parse(typeof(IfcStairTypeEnum),(string)raw);
						if (raw is IfcStairTypeEnum) return (IfcStairTypeEnum)raw;
						return null;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
