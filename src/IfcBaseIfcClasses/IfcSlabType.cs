/*
 * Reads a slab type's predefined type; an unset or unrecognised stored value reads as
 * APPROACH_SLAB, so callers cannot tell it apart from an explicit APPROACH_SLAB.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcSlabType : IfcBuiltElementType {
		public IfcSlabTypeEnum PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcSlabTypeEnum),raw)) return (IfcSlabTypeEnum)Enum.Parse(typeof(IfcSlabTypeEnum),(string)raw);
						if (raw is IfcSlabTypeEnum) return (IfcSlabTypeEnum)raw;
						return IfcSlabTypeEnum.APPROACH_SLAB;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
