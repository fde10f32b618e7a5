/*
 * Keeps a spatial zone type's predefined type and long name in Attributes. A missing or
 * unrecognised predefined type reads as CONSTRUCTION rather than null.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcSpatialZoneType : IfcSpatialElementType {
		public IfcSpatialZoneTypeEnum PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						// Name matching is case-sensitive, so a lower-case name fails here and
						// reads as the fallback below.
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcSpatialZoneTypeEnum),raw)) return (IfcSpatialZoneTypeEnum)Enum.Parse(typeof(IfcSpatialZoneTypeEnum),(string)raw);
						if (raw is IfcSpatialZoneTypeEnum) return (IfcSpatialZoneTypeEnum)raw;
						return IfcSpatialZoneTypeEnum.CONSTRUCTION;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
		public IfcLabel LongName { get => (IfcLabel)(string)(Attributes[@"LongName"]); set => SetAttribute(@"LongName", (string)value); }
	}
}
