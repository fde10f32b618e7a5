/*
 * Exposes the terminal's PredefinedType as a nullable enum. A stored member name is parsed only
 * when Enum.IsDefined matches it exactly, including case. A stored enum value is returned
 * unchanged, and anything else gives null.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFireSuppressionTerminal : IfcFlowTerminal
	{
		public IfcFireSuppressionTerminalTypeEnum? PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFireSuppressionTerminalTypeEnum), (string)value))
					return (IfcFireSuppressionTerminalTypeEnum)Enum.Parse(typeof(IfcFireSuppressionTerminalTypeEnum), (string)value);
				if(value is IfcFireSuppressionTerminalTypeEnum)
					return (IfcFireSuppressionTerminalTypeEnum)value;
				return null;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
