/*
 * A stack terminal type's predefined type. Any stored value that is not a defined name or an enum
 * value reads as BIRDCAGE, so the getter never returns null.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcStackTerminalType : IfcFlowTerminalType {
		public IfcStackTerminalTypeEnum PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcStackTerminalTypeEnum),raw)) return (IfcStackTerminalTypeEnum)Enum.Parse(typeof(IfcStackTerminalTypeEnum),(string)raw);
						if (raw is IfcStackTerminalTypeEnum) return (IfcStackTerminalTypeEnum)raw;
						return IfcStackTerminalTypeEnum.BIRDCAGE;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
