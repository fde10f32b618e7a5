/*
 * Gives the terminal type's PredefinedType as a non-nullable enum, so a null, empty or
 * unrecognised stored value reads back as BREECHINGINLET. A lower-case spelling of a valid name
 * also fails Enum.IsDefined and falls back to that value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFireSuppressionTerminalType : IfcFlowTerminalType
	{
		public IfcFireSuppressionTerminalTypeEnum PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFireSuppressionTerminalTypeEnum), (string)value))
					return (IfcFireSuppressionTerminalTypeEnum)Enum.Parse(typeof(IfcFireSuppressionTerminalTypeEnum), (string)value);
				if(value is IfcFireSuppressionTerminalTypeEnum)
					return (IfcFireSuppressionTerminalTypeEnum)value;
				return IfcFireSuppressionTerminalTypeEnum.BREECHINGINLET;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
