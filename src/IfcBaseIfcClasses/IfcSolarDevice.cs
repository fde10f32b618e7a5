/*
 * Gives a solar device's predefined type, read from either a stored enum name or a stored enum
 * value, and null for anything else.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcSolarDevice : IfcEnergyConversionDevice {
		public IfcSolarDeviceTypeEnum? PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						// A null raw value fails both type checks and falls through to null.
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcSolarDeviceTypeEnum),raw)) return (IfcSolarDeviceTypeEnum)Enum.Parse(typeof(IfcSolarDeviceTypeEnum),(string)raw);
						if (raw is IfcSolarDeviceTypeEnum) return (IfcSolarDeviceTypeEnum)raw;
						return null;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
