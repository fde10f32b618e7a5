/*
 * Spatial zone predefined type, parsed from a stored enum name or taken from a stored enum value,
 * and null when neither matches.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcSpatialZone : IfcSpatialElement {
		public IfcSpatialZoneTypeEnum? PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcSpatialZoneTypeEnum),raw)) return (IfcSpatialZoneTypeEnum)Enum.Parse(typeof(IfcSpatialZoneTypeEnum),(string)raw);
						if (raw is IfcSpatialZoneTypeEnum) return (IfcSpatialZoneTypeEnum)raw;
						return null;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
