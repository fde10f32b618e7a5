/*
 * Reads a space heater type's predefined type; a missing, empty or unrecognised stored value reads
 * as CONVECTOR, so the getter never returns null.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcSpaceHeaterType : IfcFlowTerminalType {
		public IfcSpaceHeaterTypeEnum PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						// Names must match exactly in case, so "convector" falls through to the
						// fallback below.
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcSpaceHeaterTypeEnum),raw)) return (IfcSpaceHeaterTypeEnum)Enum.Parse(typeof(IfcSpaceHeaterTypeEnum),(string)raw);
						if (raw is IfcSpaceHeaterTypeEnum) return (IfcSpaceHeaterTypeEnum)raw;
						return IfcSpaceHeaterTypeEnum.CONVECTOR;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
