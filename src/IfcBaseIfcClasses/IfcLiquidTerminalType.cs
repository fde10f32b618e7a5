/*
 * Gives a liquid terminal type a non-null predefined type, decoded from a stored name or enum
 * value, with a fixed fallback.
 */
namespace Ifc.Base.IfcClasses
{
	using System;

	public class IfcLiquidTerminalType : IfcFlowTerminalType
	{
		public IfcLiquidTerminalTypeEnum PredefinedType
		{
			get
			{
				object val = this.Attributes["PredefinedType"];
				string text = val as string;
				if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcLiquidTerminalTypeEnum), text))
				{
					return (IfcLiquidTerminalTypeEnum)Enum.Parse(typeof(IfcLiquidTerminalTypeEnum), text);
				}
				if (val is IfcLiquidTerminalTypeEnum)
				{
					return (IfcLiquidTerminalTypeEnum)val;
				}
				// Unset or unmatched values read as HOSEREEL, which callers cannot tell apart from
				// an explicit HOSEREEL.
				return IfcLiquidTerminalTypeEnum.HOSEREEL;
			}
			set { this.SetAttribute<IfcLiquidTerminalTypeEnum>("PredefinedType", value); }
		}
	}
}
