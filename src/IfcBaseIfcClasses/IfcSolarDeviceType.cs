/*
 * A solar device type's predefined type, which is never null: any stored value that is neither a
 * defined enum name nor an enum value reads as SOLARCOLLECTOR.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcSolarDeviceType : IfcEnergyConversionDeviceType {
		public IfcSolarDeviceTypeEnum PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcSolarDeviceTypeEnum),raw)) return (IfcSolarDeviceTypeEnum)Enum.Parse(typeof(IfcSolarDeviceTypeEnum),(string)raw);
						if (raw is IfcSolarDeviceTypeEnum) return (IfcSolarDeviceTypeEnum)raw;
						return IfcSolarDeviceTypeEnum.SOLARCOLLECTOR;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
