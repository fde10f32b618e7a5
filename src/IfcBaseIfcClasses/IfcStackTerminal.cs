/*
 * Gives a stack terminal's predefined type, parsed from a stored enum name or taken from a stored
 * enum value, and null when the value is missing or unrecognised.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcStackTerminal : IfcFlowTerminal {
		public IfcStackTerminalTypeEnum? PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcStackTerminalTypeEnum),raw)) return (IfcStackTerminalTypeEnum)Enum.Parse(typeof(IfcStackTerminalTypeEnum),(string)raw);
						if (raw is IfcStackTerminalTypeEnum) return (IfcStackTerminalTypeEnum)raw;
						return null;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
