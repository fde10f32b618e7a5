/*
 * Exposes a slab occurrence's predefined type, which is stored under the PredefinedType attribute.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcSlab : IfcBuiltElement {
		public IfcSlabTypeEnum? PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						// Enum.IsDefined matches names exactly, so "approach_slab" or a numeric
						// string fails here and, unless the raw value is already the enum, yields
						// null.
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcSlabTypeEnum),raw)) return (IfcSlabTypeEnum)Enum.Parse(typeof(IfcSlabTypeEnum),(string)raw);
						if (raw is IfcSlabTypeEnum) return (IfcSlabTypeEnum)raw;
						return null;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
