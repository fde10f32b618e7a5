/*
 * Adds a composition type to spatial structure elements. The getter accepts a stored enum name or
 * enum value and returns null for anything else, including an empty string.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcSpatialStructureElement : IfcSpatialElement {
		public IfcElementCompositionEnum? CompositionType {
			get {
						object raw = Attributes[@"CompositionType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcElementCompositionEnum),raw)) return (IfcElementCompositionEnum)Enum.Parse(typeof(IfcElementCompositionEnum),(string)raw);
						if (raw is IfcElementCompositionEnum) return (IfcElementCompositionEnum)raw;
						return null;
				} set {
						SetAttribute(@"CompositionType", value);
				}
			}
	}
}
