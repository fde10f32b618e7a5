/*
 * Space heater predefined type, parsed from a stored enum name or taken from a stored enum value,
 * and null when the stored value is missing or unrecognised.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcSpaceHeater : IfcFlowTerminal {
		public IfcSpaceHeaterTypeEnum? PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcSpaceHeaterTypeEnum),raw)) return (IfcSpaceHeaterTypeEnum)Enum.Parse(typeof(IfcSpaceHeaterTypeEnum),(string)raw);
						if (raw is IfcSpaceHeaterTypeEnum) return (IfcSpaceHeaterTypeEnum)raw;
						return null;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
