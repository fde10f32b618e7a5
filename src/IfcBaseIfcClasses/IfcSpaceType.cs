/*
 * Keeps a space type's predefined type and long name in Attributes; the predefined type falls back
 * to BERTH when the stored value is not a defined name or enum value.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcSpaceType : IfcSpatialStructureElementType {
		public IfcSpaceTypeEnum PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcSpaceTypeEnum),raw)) return (IfcSpaceTypeEnum)Enum.Parse(typeof(IfcSpaceTypeEnum),(string)raw);
						if (raw is IfcSpaceTypeEnum) return (IfcSpaceTypeEnum)raw;
						return IfcSpaceTypeEnum.BERTH;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
		/// <summary>
		/// The stored value must be a string or null, because the cast to string throws for any
		/// other type.
		/// </summary>
		public IfcLabel LongName { get => (IfcLabel)(string)(Attributes[@"LongName"]); set => SetAttribute(@"LongName", (string)value); }
	}
}
