/*
 * Reads a stair flight type's predefined type; a missing or unrecognised stored value reads as
 * CURVED, so the getter never returns null.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcStairFlightType : IfcBuiltElementType {
		public IfcStairFlightTypeEnum PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcStairFlightTypeEnum),raw)) return (IfcStairFlightTypeEnum)Enum.Parse(typeof(IfcStairFlightTypeEnum),(string)raw);
						if (raw is IfcStairFlightTypeEnum) return (IfcStairFlightTypeEnum)raw;
						return IfcStairFlightTypeEnum.CURVED;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
