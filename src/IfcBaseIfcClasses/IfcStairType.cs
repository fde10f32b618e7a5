/*
 * Stair type predefined type, falling back to CURVED_RUN_STAIR when the stored value is neither a
 * defined enum name nor an enum value.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcStairType : IfcBuiltElementType {
		public IfcStairTypeEnum PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcStairTypeEnum),raw)) return (IfcStairTypeEnum)Enum.Parse(typeof(IfcStairTypeEnum),(string)raw);
						if (raw is IfcStairTypeEnum) return (IfcStairTypeEnum)raw;
						return IfcStairTypeEnum.CURVED_RUN_STAIR;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
